/*
 * Collects several preference items so that a change to any of them sets one flag.
 * NotifyIfItemChanged later turns that flag into a single SomePreferenceItemChanged call.
 * PreferenceNotificationMediatorManager is a single shared instance that holds the mediators under
 * a lock. ObserveAmongSettings creates and registers a mediator, NotifyChanges polls each one, and
 * FinishUsingMediator disposes it and unregisters it. Any number of item changes between two
 * NotifyChanges calls yields one notification per mediator.
 */
using System;
using System.Collections.Generic;

namespace RealPresenceDesktop.Model.Preference
{
    /// <summary>
    /// this class wraps PreferenceItem, fullfilling multiple PreferenceItem observation responsibility.
    /// </summary>
    public class PreferenceNotificationMediator : IDisposable
    {
        /// <summary>
        /// Every key should already have an item in the retriever, because AddObservedItem
        /// subscribes to the event of the returned item.
        /// </summary>
        public PreferenceNotificationMediator(List<PreferenceKey> keys , ISettingRetriever retriever)
        {
            _observedItems = new List<PreferenceItem>();

            _preferenceRetriever = retriever;
            foreach (PreferenceKey key in keys)
            {
                AddObservedKey(key);
            }
        }

        /// <summary>
        /// Example: three item changes before a call raise the handler once and clear the flag. A
        /// second call with no new change does nothing. The sender is the mediator and the args are
        /// null.
        /// </summary>
        public void NotifyIfItemChanged()
        {
            if (_somePreferenceChanged)
            {
                if(SomePreferenceItemChanged != null)
                    SomePreferenceItemChanged(this, null);
                // The flag is cleared even when nothing is subscribed, so a pending change is not
                // replayed on a later call.
                _somePreferenceChanged = false;
            }
        }

        /// <summary>
        /// This is a public delegate field rather than an event. Handlers attach with += and always
        /// receive null EventArgs.
        /// </summary>
        public EventHandler SomePreferenceItemChanged;

        public void AddObservedKey(PreferenceKey key)
        {
            PreferenceItem item = _preferenceRetriever.GetPreferenceItem(key);
            AddObservedItem(item);
        }

        /// <summary>
        /// The Contains check keeps each item subscribed at most once, so the single unsubscribe
        /// per item in Dispose fully detaches it.
        /// </summary>
        public void AddObservedItem(PreferenceItem item)
        {
            if (!_observedItems.Contains(item))
            {
                item.PreferenceItemChanged += OnPreferenceItemChange;
                _observedItems.Add(item);
            }
        }


        public void RemoveObservedKey(PreferenceKey key)
        {
            // The item is looked up by key again. If it is not in the observed list, nothing
            // changes.
            PreferenceItem item = _preferenceRetriever.GetPreferenceItem(key);
            if (_observedItems.Contains(item))
            {
                item.PreferenceItemChanged -= OnPreferenceItemChange;
                _observedItems.Remove(item);
            }
        }

        private void OnPreferenceItemChange(object sender, EventArgs args)
        {
            // Only records the change. Notification waits until NotifyIfItemChanged is polled.
            _somePreferenceChanged = true;
        }

        private ISettingRetriever _preferenceRetriever;
        private List <PreferenceItem> _observedItems;

        private bool _somePreferenceChanged = false;

        #region disposable interface
        /// <summary>
        /// Detaches from every observed item and empties the list. Removing the mediator from the
        /// manager is left to FinishUsingMediator.
        /// </summary>
        public void Dispose()
        {
            foreach (PreferenceItem item in _observedItems)
            {
                item.PreferenceItemChanged -= OnPreferenceItemChange;
            }
            _observedItems.Clear();
        }

        #endregion disposable interface
    }


    public class PreferenceNotificationMediatorManager
    {
        private List<PreferenceNotificationMediator> _mediators;

        public static PreferenceNotificationMediatorManager Instance
        {
            get
            {
                return _instance;
            }
        }

        /// <summary>
        /// Handlers run inside the lock and the foreach. A handler that adds or removes a mediator
        /// would change the list being enumerated, which List&lt;T&gt; rejects with
        /// InvalidOperationException.
        /// </summary>
        public void NotifyChanges()
        {
            lock (_notificationMediatorListLock)
            {
                foreach (PreferenceNotificationMediator mediator in _mediators)
                {
                    mediator.NotifyIfItemChanged();
                }
            }
        }

        /// <summary>
        /// The mediator is built outside the lock. The caller attaches its
        /// SomePreferenceItemChanged handler to the returned object.
        /// </summary>
        public PreferenceNotificationMediator ObserveAmongSettings(List<PreferenceKey> keys , ISettingRetriever retriever)
        {
            PreferenceNotificationMediator notificationMediator = new PreferenceNotificationMediator(keys, retriever);
            lock (_notificationMediatorListLock)
            {
                _mediators.Add(notificationMediator);
            }
            return notificationMediator;
        }

        /// <summary>
        /// The removal is taken under _notificationMediatorListLock, like the add and the
        /// notify loop.
        /// </summary>
        public void FinishUsingMediator(PreferenceNotificationMediator mediator)
        {
            // A null mediator is ignored. Disposing first stops new flags from being set before
            // the mediator leaves the polled list.
            if (mediator != null)
            {
                mediator.Dispose();
                lock (_notificationMediatorListLock)
                {
                    _mediators.Remove(mediator);
                }
            }
        }

        #region singleton pattern related
        /// <summary>
        /// The static readonly field is created once, and the private constructor prevents any
        /// other instance.
        /// </summary>
        static readonly PreferenceNotificationMediatorManager _instance = new PreferenceNotificationMediatorManager();
        private object _notificationMediatorListLock = new object();
        private PreferenceNotificationMediatorManager()
        {
            _mediators = new List<PreferenceNotificationMediator>();
        }
        #endregion singleton pattern
    }
}
