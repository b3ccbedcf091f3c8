/*
 * Starts the application's message loop with Form1 as main window.
 */
using System;
using System.Windows.Forms;

namespace BasicGPSOuput
{
    static class Program
    {
        [MTAThread]
        static void Main()
        {

            Application.Run(new Form1());
        }
    }
}
