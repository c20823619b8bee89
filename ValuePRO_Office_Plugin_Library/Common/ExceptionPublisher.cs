using System;
using System.IO;
using System.Windows.Forms;

namespace ValuePRO_Office_Plugin_Library.Common
{
    public static class ExceptionPublisher
    {
        /// <summary>
        /// Appends the exception to Logs/errors.log under Settings.RootDirectory and, when
        /// showMessage is true, also shows its message to the user.
        /// </summary>
        public static void PublishEx(Exception exception, bool showMessage)
        {
            string logs = Settings.RootDirectory + "Logs";
            Directory.CreateDirectory(logs);
            File.AppendAllText(Path.Combine(logs, "errors.log"), $"{DateTime.Now:o} {exception.GetType()}: {exception.Message}{Environment.NewLine}{exception.StackTrace}{Environment.NewLine}");

            if (showMessage)
            {
                MessageBox.Show(exception.Message, "ValuePRO", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
