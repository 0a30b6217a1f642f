using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CyvoVia.Tests
{
    /// <summary>Drives forms from tests: private members, modal dialogs, a scratch working folder.</summary>
    static class TestUi
    {
        const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        public static object Call(object o, string name, params object[] args)
        {
            Type t = o as Type ?? o.GetType();
            try { return t.GetMethod(name, All).Invoke(o is Type ? null : o, args); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }

        public static T Get<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, All).GetValue(o);
        }

        /// <summary>
        /// Runs body; every modal form that opens meanwhile is handed to handle (which may click
        /// its buttons) and a message box is closed. Returns the texts of the message boxes seen.
        /// </summary>
        public static List<string> WhileModal(Action body, Action<Form> handle = null)
        {
            List<string> notes = new List<string>();
            HashSet<Form> seen = new HashSet<Form>();
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (!f.Modal || !f.Visible || seen.Contains(f)) continue;
                    seen.Add(f);
                    if (f.GetType().FullName.Contains("MessageBox"))
                    {
                        notes.Add(TextOf(f));
                        f.Close();
                    }
                    else if (handle != null) handle(f);
                }
            };
            timer.Start();
            try { body(); }
            finally { timer.Stop(); timer.Dispose(); }
            return notes;
        }

        static string TextOf(Control c)
        {
            string s = c is Form ? "" : c.Text;
            foreach (Control k in c.Controls) s += TextOf(k);
            FieldInfo msg = c.GetType().GetField("msgbox_text", All);
            return msg != null ? msg.GetValue(c) + s : s;
        }

        /// <summary>Runs in a new empty working folder (system.ini lives in the working folder).</summary>
        public static string ScratchDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "cyvovia-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Directory.SetCurrentDirectory(dir);
            return Path.Combine(dir, "system.ini");
        }
    }
}
