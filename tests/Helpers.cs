using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using BriveVan.Registers;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BriveVan.Tests
{
    /// <summary>
    /// Finds controls, and answers the modal dialogs that a user action opens.
    /// </summary>
    static class Ui
    {
        static readonly BlockingCollection<Action> _work = new BlockingCollection<Action>();

        /// <summary>
        /// Runs the test body on one long-lived thread, so every window of every test belongs to the
        /// same thread and the driver events the views marshal with Invoke always find it.
        /// </summary>
        public static void Run(Action body)
        {
            Exception failure = null;
            using (var done = new ManualResetEventSlim())
            {
                _work.Add(delegate
                {
                    try { body(); }
                    catch (Exception ex) { failure = ex; }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            if (failure != null)
                ExceptionDispatchInfo.Capture(failure).Throw();
        }

        static Ui()
        {
            var thread = new Thread(delegate()
            {
                foreach (Action action in _work.GetConsumingEnumerable())
                    action();
            });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        /// <summary>
        /// On the UI thread: puts the view in a shown window, initializes it, runs the body, then
        /// closes the window, which disposes the view.
        /// </summary>
        public static void Host<T>(Func<T> create, Action<T> initialize, Action<T> body) where T : Control
        {
            Run(delegate
            {
                T view = create();
                var form = new Form();
                try
                {
                    form.Controls.Add(view);
                    form.Show();
                    initialize(view);
                    Application.DoEvents();
                    body(view);
                }
                finally
                {
                    form.Close();
                    form.Dispose();
                }
            });
        }

        public static void Invoke(object owner, string method, params object[] arguments)
        {
            owner.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(owner, arguments);
        }

        public static void Click(Control control)
        {
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(control, new object[] { EventArgs.Empty });
        }

        public static T Field<T>(object owner, string name)
        {
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null)
                    return (T)field.GetValue(owner);
            }
            throw new MissingFieldException(owner.GetType().Name, name);
        }

        public static T Find<T>(Control root, string text) where T : Control
        {
            foreach (Control child in root.Controls)
            {
                if (child is T && child.Text == text)
                    return (T)child;
                T found = Find<T>(child, text);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>
        /// Runs the action on this thread while a timer handles each modal dialog it opens: a message
        /// box gets the answer, any other dialog goes to onDialog. Returns the message box texts.
        /// </summary>
        public static List<string> Answer(Action action, DialogResult answer = DialogResult.OK, Action<Form> onDialog = null)
        {
            var texts = new List<string>();
            Exception failure = null;
            var handled = new HashSet<Form>();
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (!form.Modal || !form.Visible || !handled.Add(form))
                        continue;
                    if (form.GetType().Name == "MessageBoxForm")
                    {
                        texts.Add(Field<string>(form, "msgbox_text"));
                        form.DialogResult = answer;
                    }
                    else if (onDialog != null)
                    {
                        // Posted, so the timer is free to answer the message boxes it opens.
                        Form dialog = form;
                        dialog.BeginInvoke((MethodInvoker)delegate
                        {
                            try
                            {
                                onDialog(dialog);
                            }
                            catch (Exception ex)
                            {
                                failure = failure ?? ex;
                                dialog.DialogResult = DialogResult.Cancel;
                            }
                        });
                    }
                    else
                    {
                        form.DialogResult = DialogResult.Cancel;
                    }
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }
            if (failure != null)
                ExceptionDispatchInfo.Capture(failure).Throw();
            return texts;
        }

        /// <summary>
        /// Pumps window messages until the condition holds or the time runs out.
        /// </summary>
        public static bool Pump(Func<bool> condition, int milliseconds = 10000)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > milliseconds)
                    return false;
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return true;
        }
    }

    /// <summary>
    /// A folder of the tests' own with the meter stand-in running in it, linked as COM4:, and the
    /// program's shared Modbus driver connected to it with the meter configuration uploaded.
    /// </summary>
    public sealed class MeterFixture : IDisposable
    {
        public static readonly string Root = FindRoot();
        public readonly string Folder;
        readonly List<Process> _meters = new List<Process>();

        static string FindRoot()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "stubs", "meter", "meter.py")))
                dir = Path.GetDirectoryName(dir);
            return dir;
        }

        MeterConfigRegisters _uploaded;

        public MeterFixture()
        {
            Folder = Path.Combine(Path.GetTempPath(), "brivevan-tests-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Directory.CreateDirectory(Folder);
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Folder, "registry"));
            Directory.SetCurrentDirectory(Folder);
            StartMeter("COM4:", null);
            Reconnect();
        }

        public Process StartMeter(string port, string name)
        {
            var info = new ProcessStartInfo("python3",
                "\"" + Path.Combine(Root, "stubs", "meter", "meter.py") + "\" --port " + port + (name == null ? "" : " --name " + name))
            {
                WorkingDirectory = Folder,
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            Process meter = Process.Start(info);
            meter.StandardOutput.ReadLine();
            _meters.Add(meter);
            return meter;
        }

        public void StopMeter(Process meter)
        {
            Kill(meter);
            _meters.Remove(meter);
        }

        static void Kill(Process meter)
        {
            if (!meter.HasExited)
            {
                Process.Start("kill", meter.Id.ToString()).WaitForExit();
                meter.WaitForExit(5000);
            }
        }

        /// <summary>
        /// Points the driver at COM4: with unit id 1 and a short read timeout, opens it and uploads
        /// the meter configuration into Global.MeterConfig.
        /// </summary>
        public void Reconnect()
        {
            var driver = RegisterManager.ModbusDriver;
            driver.Close();
            driver.SerialPort.PortName = "COM4:";
            driver.SerialPort.ReadTimeout = 300;
            driver.UnitId = 1;
            Global.Closing = false;
            driver.Open();
            _uploaded = new MeterConfigRegisters();
            Global.MeterConfig = _uploaded;
            var manager = new RegisterManager();
            manager.Initialize(Global.MeterConfig);
            Assert.True(manager.Upload());
        }

        /// <summary>
        /// Reconnects only when an earlier test closed the driver, changed its settings or replaced
        /// the meter configuration.
        /// </summary>
        public void EnsureConnected()
        {
            var driver = RegisterManager.ModbusDriver;
            Global.Closing = false;
            if (!driver.IsOpen || driver.UnitId != 1 || driver.SerialPort.PortName != "COM4:" ||
                driver.SerialPort.ReadTimeout != 300 || Global.MeterConfig != _uploaded)
                Reconnect();
        }

        public static Register Read(int address, RegisterType type = RegisterType.Int16)
        {
            var register = new Register(address, type);
            Assert.True(RegisterManager.ReadRegister(register));
            return register;
        }

        public static void Write(int address, float value, RegisterType type = RegisterType.Int16)
        {
            var register = new Register(address, type);
            register.SetValue(value);
            Assert.True(RegisterManager.WriteRegister(register));
        }

        public void Dispose()
        {
            RegisterManager.ModbusDriver.Close();
            foreach (Process meter in _meters)
                Kill(meter);
            Directory.SetCurrentDirectory(Path.GetTempPath());
            try { Directory.Delete(Folder, true); } catch (IOException) { }
        }
    }

    [CollectionDefinition("meter")]
    public class MeterCollection : ICollectionFixture<MeterFixture>
    {
    }
}
