/*
 * Checks the EventWaitHandle wrapper. Named events share one state across handles, manual reset
 * stays signaled until Reset, auto reset releases a single wait, and unknown names fail to open.
 */
using System.Threading;
using Xunit;

namespace BriveVan.Tests
{
    /// <summary>
    /// Job 17: the vendored OpenNETCF EventWaitHandle over the NativeMethods stand-in.
    /// </summary>
    public class EventWaitHandleTests
    {
        [Fact]
        public void NamedEventIsSharedSetResetAndTimesOut()
        {
            bool createdNew;
            var created = new OpenNETCF.Threading.EventWaitHandle(false, EventResetMode.ManualReset, "BriveVanTestEvent", out createdNew);
            Assert.True(createdNew);
            // A second create with the same name joins the first one, so createdNew turns false.
            var again = new OpenNETCF.Threading.EventWaitHandle(false, EventResetMode.ManualReset, "BriveVanTestEvent", out createdNew);
            Assert.False(createdNew);
            var opened = OpenNETCF.Threading.EventWaitHandle.OpenExisting("BriveVanTestEvent");

            // Set on one handle signals all three, and Reset through another clears the state for
            // all of them.
            Assert.False(opened.WaitOne(50, false));
            Assert.True(created.Set());
            Assert.True(opened.WaitOne(50, false));
            Assert.True(again.WaitOne(50, false));
            Assert.True(opened.Reset());
            Assert.False(created.WaitOne(50, false));

            opened.Close();
            again.Close();
            created.Close();
            // After Close, Set reports false rather than throwing.
            Assert.False(created.Set());
        }

        [Fact]
        public void AutoResetEventReleasesOneWait()
        {
            var handle = new OpenNETCF.Threading.EventWaitHandle(true, EventResetMode.AutoReset);
            Assert.True(handle.WaitOne(50, false));
            // The first wait uses up the initial signal, so the second wait times out.
            Assert.False(handle.WaitOne(50, false));
            handle.Close();
        }

        [Fact]
        public void OpeningAnUnknownNameFails()
        {
            Assert.Throws<System.ApplicationException>(() => OpenNETCF.Threading.EventWaitHandle.OpenExisting("BriveVanNoSuchEvent"));
        }
    }
}
