/*
 * Opens the password dialog on an STA thread and prints the chosen password only when the dialog
 * is accepted.
 */
using System;
using System.Windows;

namespace PassManager
{
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            new Application();
            var dialog = new PasswordDialog();
            if (dialog.ShowDialog() == true)
                Console.WriteLine(dialog.ResultPassword);
        }
    }
}
