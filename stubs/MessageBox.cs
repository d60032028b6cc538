// Stand-in for the maker's HP.SupportFramework.UI.Utilities.MessageBox, which can't be had.
// WPF: it is only compiled here, since WPF does not run under Mono.
namespace HP.SupportFramework.UI.Utilities
{
    using System;
    using System.Windows;

    public static class MessageBox
    {
        /// <summary>
        /// Shows System.Windows.MessageBox, then calls the callback that matches the answer (OK,
        /// Cancel or closed, Yes, No) with its own parameter.
        /// </summary>
        public static void Show(string message, string title, MessageBoxButton button, MessageBoxImage image,
            Action<object> onOK, Action<object> onCancel, Action<object> onYes, Action<object> onNo,
            string okParameter, string cancelParameter, string yesParameter, string noParameter)
        {
            switch (System.Windows.MessageBox.Show(message, title, button, image))
            {
                case MessageBoxResult.OK: onOK(okParameter); break;
                case MessageBoxResult.Yes: onYes(yesParameter); break;
                case MessageBoxResult.No: onNo(noParameter); break;
                default: onCancel(cancelParameter); break;
            }
        }
    }
}
