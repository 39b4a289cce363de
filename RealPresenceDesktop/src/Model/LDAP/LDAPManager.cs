/*
 * Keeps the directory connection in step with provisioning results and runs directory queries one
 * at a time once a bind has succeeded. A provisioned result builds an LdapConfig, binds when the
 * settings changed, and switches the contacts table to the provisioned user. An OFFLINE result
 * unbinds and forgets the settings. The bind outcome arrives later as a REGISTER notification: it
 * sets BindedResultCode and, on success, starts the first queued query; each finished query then
 * starts the next. Local contact edits go to ContactsCache and raise LocalContactsChanged only
 * when the cache reports success.
 */
using System;
using System.Collections.Concurrent;
using RealPresenceDesktop.ServiceEngine;
using RealPresenceDesktop.ServiceEngine.CMAIntergrationEngine;
using RealPresenceDesktop.Utilities;
using RealPresenceDesktop.XMLAPI.schema;

namespace RealPresenceDesktop.Model.LDAP
{
	internal class LDAPManager : ILDAPManager
	{
		private ILDAPEngine _LDAPEngine;
		private ILDAPEventDispatcher _LDAPEventDispatcher;
		private ICMAProvisionEventDispatcher _CMAProvisionEventDispatcher;

		private ContactsCache _contactsCache;

		/// <summary>
		/// Null until the first STATUS_OK_PROVISIONED result, and again after OFFLINE.
		/// BindLDAPServer passes it to the engine as it stands.
		/// </summary>
		private LdapConfig _LDAPConfig;

		private ConcurrentQueue<ILDAPQuery> _queryQueue;

		/// <summary>
		/// True from a query's Invoke until its QueryFinished, so the next one waits in the queue.
		/// </summary>
		private bool _queryRunning;

		/// <summary>
		/// Last REGISTER outcome. Only DIRECTORY_SERVICE_SUCCESS lets queued queries run;
		/// UNREGISTER and OFFLINE set it back to UNDEFINED.
		/// </summary>
		private DirectoryServiceErrorCode bindedResultCode;


		public DirectoryServiceErrorCode BindedResultCode
		{
			get{ return bindedResultCode; }
			set{ bindedResultCode = value; }
		}
		public event EventHandler<LDAPBindStatusChangeEventArgs> LDAPBindStatusChanged;

		public LdapConfig CurrentConfig
		{
			get { return _LDAPConfig; }
		}
		#region event
		public event EventHandler LdapUserChanged;

		public event EventHandler LocalContactsChanged;
		#endregion
		/// <summary>
		/// Bind state and config come only from the two subscribed events. The code starts at
		/// UNDEFINED, so queries queue until a successful REGISTER arrives.
		/// </summary>
		public LDAPManager(ILDAPEngine engine, ILDAPEventDispatcher LDAPEventDispatcher, ICMAProvisionEventDispatcher CMAProvisionEventDispatcher) 
		{
			BindedResultCode = DirectoryServiceErrorCode.UNDEFINED;
			
			_LDAPEngine = engine;
			_LDAPEventDispatcher = LDAPEventDispatcher;
			_LDAPEventDispatcher.LDAPNotifyReceived += OnLDAPNotifyReceived;

			_CMAProvisionEventDispatcher = CMAProvisionEventDispatcher;
			_CMAProvisionEventDispatcher.ProvisionResultEvent += OnProvisionResultReceived;

			_contactsCache = new ContactsCache();

			_queryQueue = new ConcurrentQueue<ILDAPQuery>();
		}

		#region public method
		/// <summary>
		/// The outcome that gates queries is not this return value but the REGISTER notification
		/// handled in ProcessLDAPRegister.
		/// </summary>
		public bool BindLDAPServer()
		{
			return _LDAPEngine.BindLDAPServer(_LDAPConfig);
		}

		public bool UnbindLDAPServer()
		{
			return _LDAPEngine.UnbindLDAPServer();
		}

		/// <summary>
		/// Only builds the query; it runs after it is passed to InvokeLDAPQuery.
		/// </summary>
		public ILDAPQuery CreateLDAPQuery(string pattern)
		{			
			return new LDAPQuery(_LDAPEngine, _LDAPEventDispatcher, _contactsCache, pattern);
		}

		/// <summary>
		/// Queues the query first and then tries to run it. If the bind is not yet SUCCESS, or another
		/// query is running, the query stays queued until ProcessLDAPRegister reports SUCCESS or the
		/// running query finishes.
		/// </summary>
		public void InvokeLDAPQuery(ILDAPQuery query)
		{
			_queryQueue.Enqueue(query);
			TriggerInvokeQuery();
		}

		public bool IfContactExist(ContactInfo contact)
		{
			return _contactsCache.IfContactExist(contact);
        }

		/// <summary>
		/// LocalContactsChanged fires only when the cache returns true. DeGenerationContact and
		/// UpdateLocalContact follow the same pattern.
		/// </summary>
		public bool SetLocalContact(ContactInfo contact)
		{
			bool ret = _contactsCache.SetLocalContact(contact);
			if (ret) {
				if (LocalContactsChanged != null)
					LocalContactsChanged(this, new System.EventArgs ());
			}
			return ret;
		}

		public bool DeGenerationContact(ContactInfo contact)
		{
			bool ret = _contactsCache.DeGenerationContact(contact);
			if (ret) {
				if (LocalContactsChanged != null)
					LocalContactsChanged (this, new System.EventArgs ());
			}
			return ret;
		}

		public bool UpdateLocalContact(ContactInfo contact)
		{
			bool ret = _contactsCache.UpdateLocalContact(contact);
			if (ret) {
				if (LocalContactsChanged != null)
					LocalContactsChanged (this, new System.EventArgs ());
			}
			return ret;
		}

		public ContactInfo[] QueryLocalContacts()
		{
			return _contactsCache.QueryLocalContacts();
		}

		public ContactInfo[] QueryLocalFrequentContacts()
		{
			return _contactsCache.QueryLocalFrequentContacts();
		}

		public bool IncreaseLocalDialCount(ContactInfo contact)
		{
			return _contactsCache.IncreaseLocalDialCount(contact);
		}

		#endregion

		#region private method
		/// <summary>
		/// Starts at most one query, and only after a successful bind with none running. The flag
		/// is set before Invoke so that a QueryFinished raised during Invoke clears it; setting it
		/// afterwards would leave it stuck true. If Invoke throws, the flag is cleared and the
		/// dequeued query is not put back.
		/// </summary>
		private void TriggerInvokeQuery()
		{
			try {
				if (CanInvokeQuery() && !_queryRunning) {
					ILDAPQuery query;
					if (_queryQueue.TryDequeue(out query)) {
						_queryRunning = true;
						query.QueryFinished += OnQueryFinished;
						query.Invoke ();
					}
				}
			} catch(Exception ex) {
				_queryRunning = false;
				LogManager.Error ("LdapManager invoke query exception: " + ex.Message);
			}
		}

		/// <summary>
		/// Example: with UNDEFINED or CONNECTION_ERROR this returns false and the query waits in
		/// the queue.
		/// </summary>
		private bool CanInvokeQuery()
		{
			if (BindedResultCode == DirectoryServiceErrorCode.DIRECTORY_SERVICE_SUCCESS)
			{
				return true;
			}

			LogManager.Debug("Invoke query pending");
			return false;
		}

		private void OnLDAPNotifyReceived(object sender, LDAPNotifyEventArgs e)
		{
			LogManager.Debug("LDAP Notification Received: Type = {0}, ErrorCode = {1}", e.Notify.directoryServiceOperationType, e.Notify.directoryServiceErrorCode);

			switch (e.Notify.directoryServiceOperationType)
			{
				case DirectoryServiceOperationType.NOTIFY:
					ProcessLDAPNotify(e.Notify.directoryServiceErrorCode);
					break;
				case DirectoryServiceOperationType.REGISTER:
					ProcessLDAPRegister(e.Notify.directoryServiceErrorCode);
					break;
				case DirectoryServiceOperationType.UNREGISTER:
					ProcessLDAPUnregister(e.Notify.directoryServiceErrorCode);
					break;
			}
		}

		private void ProcessLDAPNotify(DirectoryServiceErrorCode code)
		{

		}

		/// <summary>
		/// The code is stored before the switch so that the trigger on success sees SUCCESS. One
		/// trigger starts one query, and the rest follow through OnQueryFinished. The status event
		/// fires for every REGISTER outcome, with true here and false from ProcessLDAPUnregister.
		/// </summary>
		private void ProcessLDAPRegister(DirectoryServiceErrorCode code)
		{
			BindedResultCode = code;

			switch (code)
			{
				case DirectoryServiceErrorCode.DIRECTORY_SERVICE_SUCCESS:
					TriggerInvokeQuery();
					break;

				case DirectoryServiceErrorCode.REGISTER_ERROR:
					LogManager.Error("LDAPManager::ProcessLDAPRegister register error");
					break;

				case DirectoryServiceErrorCode.AUTHENTICATE_ERROR:
					LogManager.Error("LDAPManager::ProcessLDAPRegister authenticate error");
					break;

				case DirectoryServiceErrorCode.CONNECTION_ERROR:
					LogManager.Error("LDAPManager::ProcessLDAPRegister connection error");
					break;

				case DirectoryServiceErrorCode.UNDEFINED:
					LogManager.Error("LDAPManager::ProcessLDAPRegister undifined error");
					break;
			}

			if (LDAPBindStatusChanged != null)
				LDAPBindStatusChanged(this, new LDAPBindStatusChangeEventArgs(true, bindedResultCode));
		}

		/// <summary>
		/// UNDEFINED makes CanInvokeQuery false, so queries queued from now on wait for the next
		/// successful REGISTER.
		/// </summary>
		private void ProcessLDAPUnregister(DirectoryServiceErrorCode code)
		{
			LogManager.Error("LDAPManager::ProcessLDAPUnregister unregister code : {0}", code);
			BindedResultCode = DirectoryServiceErrorCode.UNDEFINED;

			if (LDAPBindStatusChanged != null)
				LDAPBindStatusChanged(this, new LDAPBindStatusChangeEventArgs(false, bindedResultCode));
		}

		/// <summary>
		/// LdapConfig has no value equality of its own, so the settings are compared one by one.
		/// </summary>
		private static bool IsSameConfig(LdapConfig a, LdapConfig b)
		{
			return a.serverType == b.serverType
				&& a.serverAddressDirectory == b.serverAddressDirectory
				&& a.userName == b.userName
				&& a.password == b.password
				&& a.baseDN == b.baseDN
				&& a.deviceDN == b.deviceDN
				&& a.bUsingSSL == b.bUsingSSL
				&& a.ldapAuthenticationType == b.ldapAuthenticationType
				&& a.expireTime == b.expireTime;
		}

		/// <summary>
		/// The flag is cleared first because TriggerInvokeQuery starts nothing while it is set.
		/// </summary>
		private void OnQueryFinished(object sender, EventArgs e)
		{			
			_queryRunning = false;
			TriggerInvokeQuery();
		}

		/// <summary>
		/// Status codes other than STATUS_OK_PROVISIONED and OFFLINE are ignored.
		/// </summary>
		private void OnProvisionResultReceived(object sender, ProvisionResultEventArgs e)
		{
			if (e.Result == null)
			{
				LogManager.Warn("LDAPManager::OnProvisionResultReceived get null result");
			}
			else if (e.Result.statusCode == ProvisionStatus.STATUS_OK_PROVISIONED)
			{
				LdapConfig LDAPConfig = new LdapConfig();

				LDAPConfig.serverType = e.Result.LDAPSetting.ldapServerType;
				LDAPConfig.serverAddressDirectory = e.Result.LDAPSetting.serverAddress;

				if (e.Result.LDAPSetting.userName.IndexOf ('\\') == -1 && e.Result.LDAPSetting.userName.IndexOf ('/') == -1) {
					LDAPConfig.userName = "local\\" + e.Result.LDAPSetting.userName;
				} else {
					LDAPConfig.userName = e.Result.LDAPSetting.userName;
				}

				// The provisioned password is AES-decrypted, then Base64-encoded before it goes
				// into the config.
				string decryptPassword = AESCryptoUtil.Decrypt(e.Result.LDAPSetting.password);
				LDAPConfig.password = Base64Encoder.Encode(decryptPassword);
				LDAPConfig.baseDN = e.Result.LDAPSetting.baseDN;
				LDAPConfig.deviceDN = e.Result.LDAPSetting.deviceDN;
				LDAPConfig.bUsingSSL = e.Result.LDAPSetting.bUsingSSL;
				LDAPConfig.ldapAuthenticationType = e.Result.LDAPSetting.authenticationType;
				LDAPConfig.expireTime = 5;

				// Rebinds only when the config is new or differs from the current one, so repeated
				// STATUS_OK_PROVISIONED results with identical settings do not rebind; an OFFLINE
				// result in between clears the current one.
				if (_LDAPConfig == null || !IsSameConfig(_LDAPConfig, LDAPConfig))
				{
					_LDAPConfig = LDAPConfig;
					BindLDAPServer();
				}
					

				int startIndex = (e.Result.LDAPSetting.userName.IndexOf ('\\') != -1) ? e.Result.LDAPSetting.userName.IndexOf ('\\') + 1 : e.Result.LDAPSetting.userName.IndexOf ('/') + 1;
				int length = e.Result.LDAPSetting.userName.Length - startIndex;
				string userName = e.Result.LDAPSetting.userName.Substring (startIndex, length);
				DBManager.Instance.EnsureContactsTableForSpecificUser (userName);
				if (LdapUserChanged != null)
					LdapUserChanged (this, new System.EventArgs ());
				if (LocalContactsChanged != null)
					LocalContactsChanged (this, new System.EventArgs ());
			}
			else if (e.Result.statusCode == ProvisionStatus.OFFLINE)
			{
				// The contacts table is switched to String.Empty as the user and the bind code is
				// reset, so queued queries wait. Only LdapUserChanged is raised here, not
				// LocalContactsChanged.
				UnbindLDAPServer();
				// Forgotten, so the next provisioning result binds again even with the same settings.
				_LDAPConfig = null;
				DBManager.Instance.EnsureContactsTableForSpecificUser (String.Empty);
				BindedResultCode = DirectoryServiceErrorCode.UNDEFINED;
				if (LdapUserChanged != null)
					LdapUserChanged (this, new System.EventArgs ());
			}
		}
		#endregion
	}
}
