/*
 * Retries an action a limited number of times after a server indicator drops to Disconnected with
 * an error. Start refills the count and subscribes to the indicator and to the timer. A
 * Disconnected change arms a one-shot timer if retries remain and the error code is not 10001.
 * Each elapse runs the action and uses up one retry. A Connected change calls Reset, which
 * disables a pending timer and refills the count.
 */
using System;
using System.Timers;

namespace RealPresenceDesktop.Model.ServerConnectionManage
{
    class ServerConnectRetryController
    {
        IServerConnectionStatusIndicator _connectionIndicator;
        /// <summary>
        /// A System.Timers.Timer raises Elapsed on a thread-pool thread, so the retry action does
        /// not run on the UI thread.
        /// </summary>
        Timer _retryTimer = new Timer();
        int _totalRetryTimes;
        /// <summary>
        /// Refilled by Start and Reset. With a total of 3, three elapsed retries bring it to 0, and
        /// later disconnects arm nothing until a Connected status resets it.
        /// </summary>
        int _remainRetryTimes;
        int _retryIntervalInSeconds;
        bool _isRunning = false;
        Action _retryAction;

        public ServerConnectRetryController(IServerConnectionStatusIndicator connectionIndicator, int total, int intervalInSeconds, Action retryAction)
        {
            _connectionIndicator = connectionIndicator;
            _totalRetryTimes = total;
            _remainRetryTimes = total;
            _retryIntervalInSeconds = intervalInSeconds;
            _retryAction = retryAction;
        }

        public void Start()
        {
            _isRunning = true;
            _remainRetryTimes = _totalRetryTimes;
            _connectionIndicator.ConnectionStatusChanged += OnConnectionStatusChanged;
            _retryTimer.Elapsed += OnTimer;
        }

        public void Stop()
        {
            _connectionIndicator.ConnectionStatusChanged -= OnConnectionStatusChanged;
            _retryTimer.Elapsed -= OnTimer;
            _retryTimer.Stop();
            _isRunning = false;
        }

        /// <summary>
        /// When running, a pending retry is cancelled and the count refilled. When not running,
        /// this becomes a full Start, including both subscriptions.
        /// </summary>
        public void Reset()
        {
            if (_isRunning)
            {
                _retryTimer.Enabled = false;
                _remainRetryTimes = _totalRetryTimes;
            }
            else {
                Start();
            }
        }

        /// <summary>
        /// AutoReset is false, so each arming gives one call; the next retry needs another
        /// Disconnected change. If the action throws, the decrement is skipped.
        /// </summary>
        void OnTimer(object sender, ElapsedEventArgs args){
            Console.WriteLine("ServerConnectRetryController: Retry connect once!");
            if (_retryAction != null)
            {
                _retryAction();
            }
            _remainRetryTimes--;
        }

        void OnConnectionStatusChanged(object sender, EventArgs args) {
            if (_connectionIndicator.Status == ServerConnectionStatus.Disconnected)
            {
                // A null error message or code 10001 means no retry is scheduled.
                if((_connectionIndicator.ErrorMessage != null) && (_connectionIndicator.ErrorMessage.ErrorCode != 10001)){
                    if(_remainRetryTimes > 0){
                        // Defaults to 1 second when the setting is zero or negative; a setting of
                        // 5 gives an Interval of 5000 ms.
                        int interval = 1;
                        if(_retryIntervalInSeconds > 0){
                            interval = _retryIntervalInSeconds;
                        }
                        
                        // A retry already pending is not restarted, so repeated Disconnected
                        // changes do not push it back.
                        if(!_retryTimer.Enabled)
                        {
                            _retryTimer.Interval = interval * 1000;
                            _retryTimer.AutoReset = false;
                            _retryTimer.Start();
                        }
                    }
                }
            }
            else if (_connectionIndicator.Status == ServerConnectionStatus.Connected) {
                // A Connecting status matches neither branch and changes nothing.
                Reset();
            }
        }

    }
}
