/*
 * Drives the Model through the one shared ModuleContext.Instance against the engine fixture and
 * checks its effects on the engine by counting message lines in the fixture's log. Because the log
 * and the Model's state (sign-in, call sessions, call history, preferences) carry over from test
 * to test, each test takes a baseline Count before acting and asserts on the difference. The
 * helpers build on each other: SignIn uses Login, ReceiveCall uses SignIn, and every test that
 * opens a call closes it through HangUpAndWaitClosed in a finally block, so the next ReceiveCall
 * finds no sessions. Asynchronous results are polled with EngineFixture.WaitFor.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using RealPresenceDesktop.Model.Call;
using RealPresenceDesktop.Model.CallHistory;
using RealPresenceDesktop.Model.CMAIntegration;
using RealPresenceDesktop.Model.ErrorManager;
using RealPresenceDesktop.Model.LDAP;
using RealPresenceDesktop.Model.Preference;
using RealPresenceDesktop.Model.ServerConnectionManage;
using RealPresenceDesktop.Model.SoftwareUpdate;
using RealPresenceDesktop.ServiceEngine;
using RealPresenceDesktop.ViewModel;
using RealPresenceDesktop.ViewModel.Converter.RecentsPanel;
using RealPresenceDesktop.XMLAPI.schema;
using Xunit;

namespace RealPresenceDesktop.Tests
{
    /// <summary>
    /// The Model's jobs through ModuleContext.Instance, against the engine stand-in (calls ring for
    /// about 2 s before the far end answers; provision.xml and contacts.xml are its server data).
    /// </summary>
    [Collection("engine")]
    public class ModelTests
    {
        /// <summary>
        /// Given to PreferenceValidator as its source of default values; the validation test
        /// expects a removed key to come back from it, for example AUTO_CHECK_SIP_LINK as "False".
        /// </summary>
        private const string PreferenceInitialValueXml = "RealPresenceDesktop.Model.Preference.PreferenceInitialValue.xml";
        /// <summary>
        /// The sign-in test checks that the user preferences keep this as CMA_SERVER_ADDRESS once
        /// the sign-in succeeds.
        /// </summary>
        private const string SignInServer = "127.0.0.1";
        /// <summary>
        /// The only account SignIn lets through with AllowSignIn; a Login as any other user, such
        /// as "guest", is refused with error code 10006.
        /// </summary>
        private const string SignInUser = "desktop";
        /// <summary>
        /// Outgoing call tests expect the session to keep this address under AddressType.IPV4, or
        /// as "alice@" plus this address under AddressType.SIP.
        /// </summary>
        private const string DialedAddress = "127.0.0.2";

        /// <summary>
        /// Shared by every test in the "engine" collection; it gives the message Log that Count
        /// searches and the StandIn that AllowSignIn and SendIncomingCall go to.
        /// </summary>
        readonly EngineFixture _engine;

        public ModelTests(EngineFixture engine)
        {
            _engine = engine;
            // xunit builds a new instance for each test, so this runs before every test and before
            // any helper reads ModuleContext.Instance.
            ProgramModel.EnsureStarted();
        }

        /// <summary>
        /// Each test and helper reads this same instance, which is why its state from one test is
        /// still there in the next.
        /// </summary>
        private static ModuleContext Model
        {
            get { return ModuleContext.Instance; }
        }

        [Fact]
        public void PlacedCallConnectsThenClosesAfterHangUpAndAnEmptyAddressIsRefused()
        {
            // Calling is off while signed out, as the next test shows, so the H323 check and the
            // dial need a sign-in first.
            SignIn();
            Assert.True(Model.PlaceCallAssistant.IsCallTypeEnable(CallType.H323));
            // Baseline only: earlier tests have already added DialTerminalReq lines to the log.
            int dials = Count("CCStub <- DialTerminalReq");

            // An empty address is refused with the result name "ILLEGAL_ADDRESS_INFO", and the
            // refused attempt leaves no session behind.
            Assert.Equal(DialTerminalResult.ILLEGAL_ADDRESS_INFO.ToString(), Model.PlaceCallAssistant.PlaceCall(CallType.H323, ""));
            Assert.Empty(Model.CallManager.callSessions);

            Assert.Equal(DialTerminalResult.OK.ToString(), Model.PlaceCallAssistant.PlaceCall(CallType.H323, DialedAddress));
            // Assert.Single also fails if the refused attempt above had left a session of its own.
            ICallSession session = Assert.Single(Model.CallManager.callSessions);
            try
            {
                Assert.Equal(dials + 1, Count("CCStub <- DialTerminalReq"));
                Assert.Equal(CallType.H323, session.callType);
                Assert.Equal(DialedAddress, session.remoteAddressInfo.addressMap[AddressType.IPV4]);
                // The failure message includes the status at the time of failure, for example a
                // call still stuck before connected.
                Assert.True(EngineFixture.WaitFor(() => session.callStatus == CallStatus.connected), "the dialed call connects, was " + session.callStatus);
                // A placed call stores its type in LAST_USED_CALL_TYPE as the enum name, "H323".
                Assert.Equal("H323", Model.UserPreferenceRetriever.GetPreferenceValue(PreferenceKey.LAST_USED_CALL_TYPE));
            }
            finally
            {
                // Runs even when an assertion above fails, so the session is gone before the next
                // test's ReceiveCall asserts that there are no sessions.
                HangUpAndWaitClosed(session);
            }
        }

        [Fact]
        public void WithCallingOffNoCallIsPlacedOrReceived()
        {
            // Signed out (the state after start-up) and without a licence, calling is off.
            SignOut();
            // Baseline of CreateCallReq lines; a call let through here would add at least one.
            int creates = Count("CCStub <- CreateCallReq");

            // The result is the same ILLEGAL_ADDRESS_INFO as for an empty address, for both H323
            // and SIP, even though the address itself is valid.
            Assert.False(Model.PlaceCallAssistant.IsCallTypeEnable(CallType.H323));
            Assert.Equal(DialTerminalResult.ILLEGAL_ADDRESS_INFO.ToString(), Model.PlaceCallAssistant.PlaceCall(CallType.H323, DialedAddress));
            Assert.Equal(DialTerminalResult.ILLEGAL_ADDRESS_INFO.ToString(), Model.PlaceCallAssistant.PlaceCall(CallType.SIP, DialedAddress));

            Assert.Empty(Model.CallManager.callSessions);
            // Gives a request that might be sent asynchronously 200 ms to reach the log, so an
            // unchanged count is not just the request arriving late.
            Thread.Sleep(200);
            Assert.Equal(creates, Count("CCStub <- CreateCallReq"));

            // The engine receives nothing through a call server the config file turns off.
            Assert.Null(_engine.StandIn.SendIncomingCall("10.1.2.9"));
        }

        [Fact]
        public void ACallLinkArgumentIsPlacedAsSipOrH323ByItsScheme()
        {
            SignIn();
            int dials = Count("CCStub <- DialTerminalReq");

            // The auto-start switch is no link: nothing is placed.
            Assert.Null(Model.PlaceCallAssistant.PlaceCallLink("/startCALLENIA"));
            // A non-link argument returns null and adds no session.
            Assert.Empty(Model.CallManager.callSessions);

            Assert.Equal(DialTerminalResult.OK.ToString(), Model.PlaceCallAssistant.PlaceCallLink("callto://" + DialedAddress + "/"));
            ICallSession session = Assert.Single(Model.CallManager.callSessions);
            try
            {
                Assert.Equal(CallType.H323, session.callType);
                Assert.Equal(DialedAddress, session.remoteAddressInfo.addressMap[AddressType.IPV4]);
            }
            finally
            {
                HangUpAndWaitClosed(session);
            }

            // A "sip:" link is placed as SIP, and its user@host part is stored under
            // AddressType.SIP.
            Assert.Equal(DialTerminalResult.OK.ToString(), Model.PlaceCallAssistant.PlaceCallLink("sip:alice@" + DialedAddress));
            // Single again, because HangUpAndWaitClosed removed the first session before this call
            // was placed.
            session = Assert.Single(Model.CallManager.callSessions);
            try
            {
                Assert.Equal(CallType.SIP, session.callType);
                Assert.Equal("alice@" + DialedAddress, session.remoteAddressInfo.addressMap[AddressType.SIP]);
            }
            finally
            {
                HangUpAndWaitClosed(session);
            }
            // Two dials in all: one per link, and none for the "/startCALLENIA" argument.
            Assert.Equal(dials + 2, Count("CCStub <- DialTerminalReq"));
        }

        [Fact]
        public void IncomingCallIsAcceptedToConnectedAndClosesAfterHangUp()
        {
            // ReceiveCall signs in and returns the session only once it is in callSessions.
            ICallSession session = ReceiveCall("10.1.2.3");
            try
            {
                Assert.Equal(CallStatus.incomingCall, session.callStatus);
                Assert.Equal("10.1.2.3", session.remoteAddressInfo.addressMap[AddressType.IPV4]);
                Assert.Equal(CallType.H323, session.callType);
                int answers = Count("CCStub <- AnswerTerminalReq");

                // AcceptCall takes no session; the test expects it to answer the pending incoming
                // call, which shows as one more AnswerTerminalReq in the log.
                Model.CallManager.AcceptCall();

                Assert.Equal(answers + 1, Count("CCStub <- AnswerTerminalReq"));
                Assert.True(EngineFixture.WaitFor(() => session.callStatus == CallStatus.connected), "the accepted call connects, was " + session.callStatus);
            }
            finally
            {
                HangUpAndWaitClosed(session);
            }
            // After removal from callSessions the session object is still readable and reports
            // closed.
            Assert.Equal(CallStatus.closed, session.callStatus);
        }

        [Fact]
        public void MicMuteDtmfFeccAndContentOfAConnectedCallReachTheEngine()
        {
            ICallSession session = ReceiveCall("10.1.2.4");
            try
            {
                Model.CallManager.AcceptCall();
                Assert.True(EngineFixture.WaitFor(() => session.callStatus == CallStatus.connected));
                IMediaSession media = session.mediaSession;
                // Baselines; FECC goes through MPStub, while mute and DTMF go through CCStub.
                int mutes = Count("CCStub <- MuteCallReq");
                int dtmfs = Count("CCStub <- SendDTMFKeyReq");
                int feccs = Count("MPStub <- SendFECCKeyReq");

                // MuteCall returns true and IsMute changes right away, so no wait is needed here,
                // unlike content sharing below.
                Assert.True(media.MuteCall(true));
                Assert.True(media.IsMute);
                Assert.True(media.MuteCall(false));
                Assert.False(media.IsMute);
                // One MuteCallReq for each MuteCall, both on and off.
                Assert.Equal(mutes + 2, Count("CCStub <- MuteCallReq"));

                media.SendDTMF(DTMFKey.DTMF_5);
                Assert.Equal(dtmfs + 1, Count("CCStub <- SendDTMFKeyReq"));

                media.SendFECC(FECCKey.left, FECCAction.start);
                Assert.Equal(feccs + 1, Count("MPStub <- SendFECCKeyReq"));

                Assert.False(media.IsSendingContent);
                // IsSendingContent changes only when the engine reports it, so each change is
                // polled rather than read right after the call.
                media.SendContent(true, "DISPLAY1", "");
                Assert.True(EngineFixture.WaitFor(() => media.IsSendingContent), "the engine reports the content as sent");
                media.SendContent(false, "DISPLAY1", "");
                Assert.True(EngineFixture.WaitFor(() => !media.IsSendingContent), "the engine reports the content as stopped");
            }
            finally
            {
                HangUpAndWaitClosed(session);
            }
        }

        [Fact]
        public void FinishedCallsAreRecordedWithTheirAddressAndAnUnansweredOneAsMissed()
        {
            // The first call is answered and connected before it is hung up.
            ICallSession answered = ReceiveCall("10.1.9.1");
            Model.CallManager.AcceptCall();
            Assert.True(EngineFixture.WaitFor(() => answered.callStatus == CallStatus.connected));
            HangUpAndWaitClosed(answered);
            // The second call is hung up while still incoming, never accepted.
            HangUpAndWaitClosed(ReceiveCall("10.1.9.2"));

            // Assigned inside the polling lambda on each try and read after the wait succeeds.
            CallHistoryDetailInfo first = null, second = null;
            Assert.True(EngineFixture.WaitFor(() =>
            {
                // The history is written asynchronously, so every poll rebuilds the flat list of
                // all groups' details.
                CallHistoryDetailInfo[] details = CallHistoryManager.Instance.GetGroupInfo().SelectMany(g => CallHistoryManager.Instance.GetDetailInfoOfGroup(g)).ToArray();
                // The history also holds calls from other tests; each address is used only here,
                // so FirstOrDefault picks these two calls.
                first = details.FirstOrDefault(d => d.IPAddress == "10.1.9.1");
                second = details.FirstOrDefault(d => d.IPAddress == "10.1.9.2");
                return first != null && second != null;
            }), "both calls are in the history with their addresses");
            // The answered call is recorded as IncomingCall and the unanswered one as
            // IncomingCallMissed.
            Assert.Equal(CallDirection.IncomingCall, first.CallDirection);
            Assert.Equal(CallDirection.IncomingCallMissed, second.CallDirection);
        }

        [Fact]
        public void RecentsKeepTheirRowsWhenANewCallReordersThem()
        {
            RecentsPanelViewModel recents = new RecentsPanelViewModel();
            // Subscribed after the view model, so it takes the rows as each history change sorted them.
            RecentCall[] rows = null;
            // ToArray snapshots the rows after each history change, so a later sort cannot alter
            // an array the assertions are reading.
            EventHandler sorted = (sender, e) => rows = recents.Records.ToArray();
            CallHistoryManager.Instance.CallHistoryChanged += sorted;
            try
            {
                HangUpAndWaitClosed(ReceiveCall("10.1.8.1"));
                HangUpAndWaitClosed(ReceiveCall("10.1.8.2"));
                // Polls until one snapshot holds rows for both addresses.
                Assert.True(EngineFixture.WaitFor(() => rows != null && rows.Any(r => r.Name == "10.1.8.1") && rows.Any(r => r.Name == "10.1.8.2")), "both calls have a row");
                RecentCall first = rows.Single(r => r.Name == "10.1.8.1");
                RecentCall second = rows.Single(r => r.Name == "10.1.8.2");
                Assert.Same(second, rows[0]);

                // Another call from the first address moves its row to the top.
                HangUpAndWaitClosed(ReceiveCall("10.1.8.1"));
                // Compared by reference: the point is that the existing RecentCall object moves to
                // the top rather than being replaced by a new one.
                Assert.True(EngineFixture.WaitFor(() => rows[0] == first), "the row of the latest call comes first");
                Assert.Same(second, rows[1]);
                Assert.Equal(2, first.Num);

                // The details button sorts again, then finds the clicked row's group by its position.
                CallHistoryGroupInfo[] groupInfos = CallHistoryManager.Instance.GetGroupInfo();
                // After SortRecords with this array, position i in Records matches groupInfos[i],
                // which is what the two assertions below check for each row.
                recents.SortRecords(groupInfos);
                Assert.Equal("10.1.8.1", groupInfos[recents.Records.IndexOf(first)].DisplayName);
                Assert.Equal("10.1.8.2", groupInfos[recents.Records.IndexOf(second)].DisplayName);
            }
            finally
            {
                // Unsubscribed so that history changes in later tests do not keep replacing this
                // test's rows.
                CallHistoryManager.Instance.CallHistoryChanged -= sorted;
            }
        }

        [Fact]
        public void PreferenceValidationFillsMissingKeysWithDefaultsAndKeepsExistingValues()
        {
            ISettingRetriever preferences = Model.UserPreferenceRetriever;
            // At start-up every listed key was filled; the display name from the user's account.
            Assert.Equal("CALLRATE512", preferences.GetPreferenceValue(PreferenceKey.DEFAULT_CALL_RATE));
            // Only checked for being non-empty, since its value comes from the account the tests
            // run under.
            Assert.False(string.IsNullOrEmpty(preferences.GetPreferenceValue(PreferenceKey.H323_DISPLAYNAME)));

            // The item object is kept to show that Validate leaves existing items as they are
            // rather than rebuilding them.
            PreferenceItem kept = preferences.GetPreferenceItem(PreferenceKey.AUTO_CHECK_H323_LINK);
            try
            {
                // "True" differs from the default "False", so a value reset by Validate would
                // show.
                kept.ChangeValueAndNotify("True");
                // Removing the SIP item makes a key for Validate to fill in.
                Model.UserPrefereneStoreManager.RemovePreferenceItem(PreferenceKey.AUTO_CHECK_SIP_LINK);
                Assert.Null(preferences.GetPreferenceItem(PreferenceKey.AUTO_CHECK_SIP_LINK));

                Assert.True(new PreferenceValidator(preferences, Model.UserPrefereneStoreManager, PreferenceInitialValueXml).Validate());

                // The missing key is filled with its default, "False".
                Assert.Equal("False", preferences.GetPreferenceValue(PreferenceKey.AUTO_CHECK_SIP_LINK));
                // The same item object is still in place, with its changed value.
                Assert.Same(kept, preferences.GetPreferenceItem(PreferenceKey.AUTO_CHECK_H323_LINK));
                Assert.Equal("True", kept.Value);
                // The change is written to the preference database; the added item is written
                // once it changes.
                var saved = DBManager.Instance.PreferenceDbAccessor.GetAllSettings();
                // The stored key is the enum name as a string.
                Assert.Contains(saved, s => s.Key == "AUTO_CHECK_H323_LINK" && s.Value == "True");
                // The added item is checked in the database only after a change, since it is
                // expected to be written only then.
                PreferenceItem added = preferences.GetPreferenceItem(PreferenceKey.AUTO_CHECK_SIP_LINK);
                added.ChangeValueAndNotify("True");
                Assert.Contains(DBManager.Instance.PreferenceDbAccessor.GetAllSettings(), s => s.Key == "AUTO_CHECK_SIP_LINK" && s.Value == "True");
                // Set back to "False" so later tests see the default again.
                added.ChangeValueAndNotify("False");
            }
            finally
            {
                // Restores the default even when an assertion fails, since the preferences are
                // shared by all tests.
                kept.ChangeValueAndNotify("False");
            }
        }

        [Fact]
        public void ErrorMessagesComeFromTheErrorTableByCategoryAndName()
        {
            IErrorManager errors = Model.ErrorManager;

            // The lookup is by category and name; the name is passed as the enum's string,
            // "ABORTED".
            ErrorMessage aborted = errors.CreateErrorMessage(ErrorCatetory.CallDisconnect, DisconnectCause.ABORTED.ToString());
            Assert.NotNull(aborted);
            Assert.Equal(40001, aborted.ErrorCode);
            Assert.Equal(ErrorCatetory.CallDisconnect, aborted.Catetory);
            Assert.Equal("ABORTED", aborted.Name);

            // 10001 is also the code the sign-in test expects on the connection after signing out.
            Assert.Equal(10001, errors.CreateErrorMessage(ErrorCatetory.CMARegister, "OFFLINE").ErrorCode);
            // One name under two categories gives two entries.
            Assert.Equal(20002, errors.CreateErrorMessage(ErrorCatetory.H323Register, "SERVER_UNREACHABLE").ErrorCode);
            Assert.Equal(30002, errors.CreateErrorMessage(ErrorCatetory.SIPRegister, "SERVER_UNREACHABLE").ErrorCode);

            // A name that exists only under another category gives null, as does a null name,
            // rather than an exception.
            Assert.Null(errors.CreateErrorMessage(ErrorCatetory.CallDisconnect, "OFFLINE"));
            Assert.Null(errors.CreateErrorMessage(ErrorCatetory.CallDisconnect, null));
        }

        [Fact]
        public void SignInIsRefusedUnlessTheServerKnowsTheAccountAndTurnsItsResultIntoProvisionData()
        {
            // Starts signed out, so the provision data is in its reverted state: an empty
            // GK_ADDRESS and ENABLE_H323 "False".
            SignOut();
            ISettingRetriever provision = Model.CMAConnectionManager.ProvisionDataRetriever;
            Assert.Equal("", provision.GetPreferenceValue(PreferenceKey.GK_ADDRESS));
            Assert.Equal("False", provision.GetPreferenceValue(PreferenceKey.ENABLE_H323));
            // Read through reflection, because the status screens read is updated only through the
            // UI dispatcher.
            IServerConnectionStatusIndicator connection = ServerConnection();

            // Login rather than SignIn: "guest" was not allowed, so only the refusal is expected.
            Login("guest");
            Assert.True(EngineFixture.WaitFor(() => connection.ErrorMessage != null && connection.ErrorMessage.ErrorCode == 10006), "the refusal is shown");
            // The refusal leaves the connection Disconnected and the provision data unchanged.
            Assert.Equal(ServerConnectionStatus.Disconnected, connection.Status);
            Assert.Equal("False", provision.GetPreferenceValue(PreferenceKey.ENABLE_H323));

            SignIn();

            Assert.True(EngineFixture.WaitFor(() => connection.Status == ServerConnectionStatus.Connected), "the server connection is up, was " + connection.Status);
            Assert.Null(connection.ErrorMessage);
            Assert.Equal("True", provision.GetPreferenceValue(PreferenceKey.ENABLE_H323));
            Assert.Equal("True", provision.GetPreferenceValue(PreferenceKey.GK_SERVER_REGISTRATION));
            // The values below come from the provisioning result for the "desktop" account, such
            // as alias "desktop" and E.164 "1001".
            Assert.Equal("127.0.0.1", provision.GetPreferenceValue(PreferenceKey.GK_ADDRESS));
            Assert.Equal("desktop", provision.GetPreferenceValue(PreferenceKey.H323_ALIAS));
            Assert.Equal("1001", provision.GetPreferenceValue(PreferenceKey.H323_E164_NUMBER));
            Assert.Equal("desktop", provision.GetPreferenceValue(PreferenceKey.H323_DISPLAYNAME));
            Assert.Equal("1024", provision.GetPreferenceValue(PreferenceKey.H323_OUTBOUND_RATE));
            Assert.Equal("False", provision.GetPreferenceValue(PreferenceKey.SIP_SERVER_REGISTRATION));
            Assert.Equal("60", provision.GetPreferenceValue(PreferenceKey.CMA_SOFTWARE_UPDATE_INTERVAL));
            // Without a licence the provision data is the primary source of the merged preferences.
            Assert.Equal("127.0.0.1", Model.PreferenceInfluxRetriever.GetPreferenceValue(PreferenceKey.GK_ADDRESS));
            // The user's own preferences record that CMA is enabled and the server it was reached
            // at.
            Assert.Equal("True", Model.UserPreferenceRetriever.GetPreferenceValue(PreferenceKey.ENABLE_CMA));
            Assert.Equal(SignInServer, Model.UserPreferenceRetriever.GetPreferenceValue(PreferenceKey.CMA_SERVER_ADDRESS));

            SignOut();
            // Signing out reverts the provision data at once, since SignOut delivers it to its
            // observers itself.
            Assert.Equal("", provision.GetPreferenceValue(PreferenceKey.GK_ADDRESS));
            Assert.Equal("False", provision.GetPreferenceValue(PreferenceKey.ENABLE_H323));
            Assert.True(EngineFixture.WaitFor(() => connection.Status == ServerConnectionStatus.Disconnected), "the server connection is down, was " + connection.Status);
            // The connection reports error 10001 after a sign-out, not the 10006 of a refusal.
            Assert.Equal(10001, connection.ErrorMessage.ErrorCode);

            // Signing in again with the same directory settings binds the directory again.
            int binds = Count("CCStub <- LDAPInitReq");
            SignIn();
            // Polls until at least one LDAPInitReq more than the baseline appears.
            Assert.True(EngineFixture.WaitFor(() => Count("CCStub <- LDAPInitReq") > binds), "the directory binds again");
            // Leaves the Model signed out for the tests that follow.
            SignOut();
        }

        [Fact]
        public void UpdateCheckNotifiesTheOfferedVersion()
        {
            SoftwareUpdateNotifyUIEventArgs offered = null;
            // Keeps the last notification's arguments for the assertions after the wait.
            EventHandler<SoftwareUpdateNotifyUIEventArgs> onNotify = (s, e) => offered = e;
            Model.SoftUpdateManager.SoftwareUpdateNotify += onNotify;
            try
            {
                Model.SoftUpdateManager.CheckUpdate();
                Assert.True(EngineFixture.WaitFor(() => offered != null), "the update notice arrives");
            }
            finally
            {
                // Unsubscribed before the assertions, so a failed assertion still does not leave
                // the handler attached.
                Model.SoftUpdateManager.SoftwareUpdateNotify -= onNotify;
            }
            // Version, path and IsRequired are those of the update the engine side offers.
            Assert.Equal("2.0.0", offered.NewVersion);
            Assert.Equal("updates/RealPresenceDesktop-2.0.0.msi", offered.Path);
            Assert.False(offered.IsRequired);
        }

        [Fact]
        public void DirectorySearchReturnsTheContactsWhoseNameHoldsThePatternAlsoWithMissingFields()
        {
            ILDAPManager directory = Model.LDAPManager;
            var bound = new ManualResetEvent(false);
            EventHandler<LDAPBindStatusChangeEventArgs> onBind = (s, e) =>
            {
                // Only a success code sets the event; a failed bind is ignored, so the wait below
                // fails after 5 s instead of passing.
                if (e.ErrorCode == DirectoryServiceErrorCode.DIRECTORY_SERVICE_SUCCESS) bound.Set();
            };
            directory.LDAPBindStatusChanged += onBind;
            try
            {
                // BindLDAPServer returning true only means the bind was started; success arrives
                // later through the event.
                Assert.True(directory.BindLDAPServer());
                Assert.True(bound.WaitOne(5000), "the directory binds");
            }
            finally
            {
                directory.LDAPBindStatusChanged -= onBind;
            }

            ILDAPQuery query = directory.CreateLDAPQuery("an");
            var finished = new ManualResetEvent(false);
            // The handler is attached before the query is invoked, so a quick finish cannot be
            // missed.
            query.QueryFinished += (s, e) => finished.Set();
            // A query invoked while another runs waits for it, so each gets its own server reply.
            ILDAPQuery gretaQuery = directory.CreateLDAPQuery("greta");
            var gretaFinished = new ManualResetEvent(false);
            gretaQuery.QueryFinished += (s, e) => gretaFinished.Set();
            int searches = Count("CCStub <- GetContactsReq");

            // Invoked back to back, so the second query is invoked while the first may still run.
            directory.InvokeLDAPQuery(query);
            directory.InvokeLDAPQuery(gretaQuery);

            Assert.True(finished.WaitOne(5000), "the query finishes");
            Assert.True(gretaFinished.WaitOne(5000), "the second query finishes");
            // One GetContactsReq per query.
            Assert.Equal(searches + 2, Count("CCStub <- GetContactsReq"));
            // Sorted so the check does not depend on the server's order; both names contain "an".
            Assert.Equal(new[] { "anna.berg", "david.evans" }, query.Result.Select(c => c.LDAPUserName).OrderBy(n => n).ToArray());
            Assert.Equal("Anna", query.Result.Single(c => c.LDAPUserName == "anna.berg").LDAPFirstName);

            // A contact with no title whose one device has H.323 data and no SIP URI is stored and
            // found, its missing fields as the placeholder; a copy onto a fresh contact takes its device.
            ContactInfo greta = Assert.Single(gretaQuery.Result);
            // Missing fields read as the literal string "(null)", not as null.
            Assert.Equal("(null)", greta.LDAPTitle);
            Assert.Equal("(null)", Assert.Single(greta.Devices).SIPURI);
            ContactInfo copy = new ContactInfo();
            copy.Copy(greta);
            // Copy carries the device list over, including its H323Alias.
            Assert.Equal("greta.holm", Assert.Single(copy.Devices).H323Alias);
        }

        /// <summary>
        /// The sign-in connection's own status. CMAServerConnectionStatus, the one screens read,
        /// follows it only through events posted to the UI dispatcher, which tests do not run.
        /// </summary>
        private static IServerConnectionStatusIndicator ServerConnection()
        {
            // Reads the private field "_connector"; if the field is renamed, GetField returns null
            // and GetValue throws a NullReferenceException.
            object connector = typeof(CMAProvisionManager).GetField("_connector", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Model.CMAConnectionManager);
            return ((CMAServerConnector)connector).ConnectionStatus;
        }

        /// <summary>
        /// Lets the account through the stand-in's provisioning server, signs in with a server
        /// address through ICMASigninAssistant, as the sign-in screen does, and waits until the
        /// provisioning result has been taken in.
        /// </summary>
        private void SignIn()
        {
            // Allows the account first, because Login with an unknown user is refused.
            _engine.StandIn.AllowSignIn(SignInUser);
            Login(SignInUser);
            // The sign-in counts as done only when the provisioned GK_ADDRESS has been taken in,
            // not just when a result has arrived.
            Assert.True(EngineFixture.WaitFor(() => Model.CMAConnectionManager.ProvisionDataRetriever.GetPreferenceValue(PreferenceKey.GK_ADDRESS) == "127.0.0.1"), "the provision data is taken in");
        }

        /// <summary>
        /// Signs in as the given user and waits for the provisioning server's result.
        /// </summary>
        private void Login(string user)
        {
            // Baseline, so the wait below needs a new ProvisionResultResp rather than one from an
            // earlier sign-in.
            int results = Count("CCSkeleton <- ProvisionResultResp");
            SigninInfo info = new SigninInfo();
            info._email = "";
            info._serverAddress = SignInServer;
            info._username = user;
            info._password = "secret";
            info._isSavingPassword = false;
            // Login is asynchronous; the provisioning result shows up in the log later.
            Model.CmaSigninAssistant.Login(info);
            Assert.True(EngineFixture.WaitFor(() => Count("CCSkeleton <- ProvisionResultResp") > results), "a provisioning result arrives");
        }

        /// <summary>
        /// Signs out; when the server was signed in, waits until its sign-out result has arrived.
        /// Then the reverted provision data goes out to its observers (the call servers' config
        /// among them), as CMAProvisionManager sends it on the disconnected status that the
        /// program's UI thread delivers; tests run no UI dispatcher.
        /// </summary>
        private void SignOut()
        {
            // Baselines for telling whether Logout sent anything and for waiting on its result.
            int logouts = Count("CCStub <- LogoutProvisionServerReq");
            int results = Count("CCSkeleton <- ProvisionResultResp");
            Model.CmaSigninAssistant.Logout();
            // If the Model was already signed out, Logout sends no request and no result will
            // come, so waiting would only time out.
            if (Count("CCStub <- LogoutProvisionServerReq") > logouts)
            {
                Assert.True(EngineFixture.WaitFor(() => Count("CCSkeleton <- ProvisionResultResp") > results), "the sign-out result arrives");
                // 100 ms for the sign-out result to be processed before the observers are notified
                // below.
                Thread.Sleep(100);
            }
            // Runs in both branches, so the observers get the reverted data even when no sign-out
            // request was sent.
            PreferenceNotificationMediatorManager.Instance.NotifyChanges();
        }

        /// <summary>
        /// Signs in (calls come in through the provisioned gatekeeper) and receives a call once the
        /// stand-in has registered.
        /// </summary>
        private ICallSession ReceiveCall(string address)
        {
            // Signing in every time is what makes the gatekeeper route calls in; it waits for the
            // provision data each time.
            SignIn();
            Assert.Empty(Model.CallManager.callSessions);
            string callId = null;
            // SendIncomingCall returns null until the engine side has registered, so it is retried
            // inside WaitFor until it gives a call id.
            Assert.True(EngineFixture.WaitFor(() => (callId = _engine.StandIn.SendIncomingCall(address)) != null), "the stand-in takes calls");
            ICallSession session = null;
            // ToArray takes a snapshot, since callSessions can change on the notification thread
            // while it is searched.
            Assert.True(EngineFixture.WaitFor(() => (session = Model.CallManager.callSessions.ToArray().FirstOrDefault(s => s.callId == callId)) != null), "the incoming call appears");
            // The session is added, and its history recorder built, under this lock on the
            // notification thread; in the program that thread is the UI thread, so nothing acts
            // on the call before it is released.
            lock (typeof(CallManager).GetField("_callSessionCollectionChangeLock", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Model.CallManager))
            {
            }
            // Returned only after the empty lock above, so the session's history recorder is in
            // place before the caller acts on the call.
            return session;
        }

        private static void HangUpAndWaitClosed(ICallSession session)
        {
            // A call counts as closed once it leaves callSessions; the message shows the status it
            // was stuck in.
            session.hangUp();
            Assert.True(EngineFixture.WaitFor(() => !Model.CallManager.callSessions.ToArray().Contains(session)), "the call closes, was " + session.callStatus);
        }

        private int Count(string text)
        {
            // One snapshot of the log, so lines added during the count are not seen.
            string log = _engine.Log;
            int count = 0;
            // Each search starts after the end of the last match, so matches never overlap: "aa"
            // counts 2 in "aaaa", not 3.
            for (int at = log.IndexOf(text, StringComparison.Ordinal); at >= 0; at = log.IndexOf(text, at + text.Length, StringComparison.Ordinal))
            {
                count++;
            }
            return count;
        }
    }
}
