/*
 * These tests drive the shared PPCIPViewModel singleton through its detection panel and its
 * connect, play, stop and disconnect calls, checking status, reason, error text and history after
 * each step. Each test puts back what it changed in a finally block, because the same singleton is
 * used by every test in the "engine" collection.
 */
using System.Collections.Generic;
using System.Linq;
using RealPresenceDesktop.ViewModel;
using Xunit;

namespace RealPresenceDesktop.Tests
{
    /// <summary>
    /// Smart pairing through PPCIPViewModel, which reaches the room systems through the engine
    /// stand-in (rooms.xml: "Board Room" at 127.0.0.11 with password "board", "Lab" at 127.0.0.12).
    /// </summary>
    [Collection("engine")]
    public class SmartPairingTests
    {
        /// <summary>
        /// Holds every status notification in arrival order, so Last() is the newest one; xUnit
        /// builds a new class instance for each test, so the list starts empty in each.
        /// </summary>
        private readonly List<KeyValuePair<PPCIPStatus, PPCIPStatusChangeReason>> _changes = new List<KeyValuePair<PPCIPStatus, PPCIPStatusChangeReason>>();

        /// <summary>
        /// Every access goes to the one shared instance, so a state left set here is what the next
        /// test sees.
        /// </summary>
        private static PPCIPViewModel Pairing
        {
            get { return PPCIPViewModel.Instance; }
        }

        [Fact]
        public void DetectionListsTheRoomSystemsWhileThePanelIsShown()
        {
            // Detection and the pairing panel are both switched on before waiting; the finally
            // block turns them off in reverse order.
            Pairing.AutoDetectSettingEnable = true;
            Pairing.IsInPPCIPMode = true;
            try
            {
                // The list is filled after the call returns, so the test polls instead of checking
                // at once.
                Assert.True(EngineFixture.WaitFor(() => Pairing.SmartPairingItems.Count == 2), "the rooms are listed");
                SmartPairingItem board = Pairing.SmartPairingItems.Single(i => i.Name == "Board Room");
                Assert.Equal("127.0.0.11", board.Address);
            }
            finally
            {
                Pairing.IsInPPCIPMode = false;
                Pairing.AutoDetectSettingEnable = false;
            }
            // Hiding the panel with detection off is expected to empty the list again.
            Assert.Empty(Pairing.SmartPairingItems);
        }

        [Fact]
        public void ConnectNeedsTheRoomsPasswordAndPlayIsIgnoredUntilConnected()
        {
            // Kept in a local so the same delegate can be removed in the finally block.
            PPCIPStatusCallback record = (status, reason) => _changes.Add(new KeyValuePair<PPCIPStatus, PPCIPStatusChangeReason>(status, reason));
            Pairing.PPCIPStatusChanged += record;
            try
            {
                // The address is the Board Room but the password is wrong: status stays idle and
                // the reason is an invalid password.
                Pairing.Connect("CALLENIA-WIN", "wrong", "127.0.0.11");
                Assert.Equal(PPCIPStatus.PPCIP_STAT_IDLE, Pairing.CurrentPPCIPStatus);
                Assert.Equal(new KeyValuePair<PPCIPStatus, PPCIPStatusChangeReason>(PPCIPStatus.PPCIP_STAT_IDLE, PPCIPStatusChangeReason.PPCIP_INVALID_PASSWORD), _changes.Last());
                // Without a WPF application StringUtils gives the key of the text.
                Assert.Equal("CALLENIA_PPCIP_ERROR_INVALIDPASSWORD", Pairing.ErrorMessage);

                Pairing.Connect("CALLENIA-WIN", "secret", "127.0.0.99");
                Assert.Equal(PPCIPStatusChangeReason.PPCIP_CONNECTION_FAILED, _changes.Last().Value);

                // While idle, PlayContent is expected to change nothing.
                Pairing.PlayContent("0", ContentType.CONTENT_TYPE_MONITOR);
                Assert.Equal(PPCIPStatus.PPCIP_STAT_IDLE, Pairing.CurrentPPCIPStatus);

                // With the right password, status is connected, the error text is cleared and the
                // address comes first in Histories.
                Pairing.Connect("CALLENIA-WIN", "board", "127.0.0.11");
                Assert.Equal(PPCIPStatus.PPCIP_STAT_CONNECTED, Pairing.CurrentPPCIPStatus);
                Assert.Equal("", Pairing.ErrorMessage);
                Assert.Equal("127.0.0.11", Pairing.Histories.First());

                Pairing.PlayContent("0", ContentType.CONTENT_TYPE_MONITOR);
                Assert.Equal(PPCIPStatus.PPCIP_STAT_PLAYING, Pairing.CurrentPPCIPStatus);
                // Stopping returns to connected, not idle, so the pairing stays open.
                Pairing.StopPlayContent();
                Assert.Equal(PPCIPStatus.PPCIP_STAT_CONNECTED, Pairing.CurrentPPCIPStatus);
            }
            finally
            {
                // Disconnecting here leaves the singleton idle even when an assertion above
                // failed, and unsubscribing stops later tests writing into this list.
                Pairing.Disconnect();
                Pairing.PPCIPStatusChanged -= record;
            }
            Assert.Equal(PPCIPStatus.PPCIP_STAT_IDLE, Pairing.CurrentPPCIPStatus);
        }
    }
}
