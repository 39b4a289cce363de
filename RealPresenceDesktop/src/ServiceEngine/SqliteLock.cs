using System.Collections.Generic;
using System.Threading;
using RealPresenceDesktop.Utilities;
namespace RealPresenceDesktop.ServiceEngine
{
    /// <summary>
    /// Coordinates nested read and write access per database file across all instances, since
    /// the owner and count tables are static. Acquire and release must be called in pairs on the
    /// same thread, because counts are keyed by managed thread id.
    /// </summary>
    public class SqliteLock
    {
        private static readonly object writeLocker = new object();
        private static readonly object readLocker = new object();

        private readonly string _dbFilePath = null;
        private const short WAIT_TIME = 10;

        private SqliteLock() { }

        public SqliteLock(string dbFilePath)
        {
            _dbFilePath = dbFilePath;
        }

        /// <summary>
        /// Maps a database file path to the thread that holds its write lock; one entry per
        /// path, so a second Add for the same key would throw.
        /// </summary>
        private static Dictionary<string, int> _dbWriteThreadIdDict = new Dictionary<string, int>();
        /// <summary>
        /// Re-entry depth per writing thread; 1 means a single acquire, and the entry is removed
        /// when the last release brings it back from 1.
        /// </summary>
        private static Dictionary<int, int> _writeEnterCountDict = new Dictionary<int, int>();
        private static Dictionary<string, int> _dbReadThreadIdDict = new Dictionary<string, int>();
        private static Dictionary<int, int> _readEnterCountDict = new Dictionary<int, int>();

        public void AcquireWriteLock()
        {
            int currentThreadId = Thread.CurrentThread.ManagedThreadId;
            // Waits while another thread writes this connection, or while any read lock is held
            // that is not solely this thread's read on this connection. A thread holding a read
            // lock can therefore still take the write lock.
            while (_dbWriteThreadIdDict.ContainsKey(_dbFilePath) && _dbWriteThreadIdDict[_dbFilePath] != currentThreadId ||
                (_dbReadThreadIdDict.Count > 0 && !(_dbReadThreadIdDict.Count == 1 && _dbReadThreadIdDict[_dbFilePath] == currentThreadId)))
            {
                Thread.Sleep(WAIT_TIME);
            }
            // The wait above runs outside the lock, so this block records ownership after the
            // check; it polls every WAIT_TIME milliseconds with no timeout.
            lock (writeLocker)
            {
                if (!_dbWriteThreadIdDict.ContainsKey(_dbFilePath))
                {
                    _dbWriteThreadIdDict.Add(_dbFilePath, currentThreadId);
                    _writeEnterCountDict.Add(currentThreadId, 1);
                    LogManager.Info("ThreadID: {0} get write key", Thread.CurrentThread.ManagedThreadId.ToString());
                }
                else
                {
                    // Same thread re-entering: only the depth grows, e.g. three acquires give a
                    // count of 3 and need three releases.
                    _writeEnterCountDict[currentThreadId] += 1;
                    LogManager.Info("ThreadID: {0} get write key, Count : {1}", Thread.CurrentThread.ManagedThreadId.ToString(), _writeEnterCountDict[currentThreadId]);
                }

            }

        }

        public void AcquireReadLock()
        {
            int currentThreadId = Thread.CurrentThread.ManagedThreadId;
            // Readers wait for any writer except when the only writer is this thread on this
            // connection, which lets a writer also read.
            while (_dbWriteThreadIdDict.Count > 0 && !(_dbWriteThreadIdDict.Count == 1 && _dbWriteThreadIdDict[_dbFilePath] == currentThreadId))
            {
                Thread.Sleep(WAIT_TIME);
            }
            lock (readLocker)
            {
                // Another thread's read on this connection: wait (releasing the lock) until it ends.
                while (_dbReadThreadIdDict.ContainsKey(_dbFilePath) && _dbReadThreadIdDict[_dbFilePath] != currentThreadId)
                {
                    Monitor.Wait(readLocker, WAIT_TIME);
                }
                if (!_dbReadThreadIdDict.ContainsKey(_dbFilePath))
                {
                    _readEnterCountDict.Add(currentThreadId, 1);
                    _dbReadThreadIdDict.Add(_dbFilePath, currentThreadId);
                    LogManager.Info("ThreadID: {0} get read key", Thread.CurrentThread.ManagedThreadId.ToString());
                }
                else
                {
                    _readEnterCountDict[currentThreadId] += 1;
                    LogManager.Info("ThreadID: {0} get read key, Count : {1}", Thread.CurrentThread.ManagedThreadId.ToString(), _readEnterCountDict[currentThreadId]);
                }


            }

        }

        public void ReleaseWriteLock()
        {
            int currentThreadId = Thread.CurrentThread.ManagedThreadId;
            lock (writeLocker)
            {
                // Only the final release (count 1) frees the connection; earlier releases just
                // decrement. A call with no write lock held does nothing.
                if (_dbWriteThreadIdDict.ContainsKey(_dbFilePath) && _writeEnterCountDict[currentThreadId] == 1)
                {
                    _dbWriteThreadIdDict.Remove(_dbFilePath);
                    _writeEnterCountDict.Remove(currentThreadId);
                    LogManager.Info("ThreadID: {0} release write key", currentThreadId);
                }
                else if (_dbWriteThreadIdDict.ContainsKey(_dbFilePath))
                {
                    _writeEnterCountDict[currentThreadId] -= 1;
                    LogManager.Info("ThreadID: {0} decrease write enter count to: {1}", currentThreadId, _writeEnterCountDict[currentThreadId]);
                }
            }
        }


        public void ReleaseReadLock()
        {
            int currentThreadId = Thread.CurrentThread.ManagedThreadId;
            lock (readLocker)
            {
                if (_dbReadThreadIdDict.ContainsKey(_dbFilePath) && _readEnterCountDict[currentThreadId] == 1)
                {
                    _dbReadThreadIdDict.Remove(_dbFilePath);
                    _readEnterCountDict.Remove(currentThreadId);
                    LogManager.Info("ThreadID: {0} release read key", currentThreadId);
                }
                else if (_dbReadThreadIdDict.ContainsKey(_dbFilePath))
                {
                    _readEnterCountDict[currentThreadId] -= 1;
                    LogManager.Info("ThreadID: {0} decrease read enter count to: {1}", currentThreadId, _readEnterCountDict[currentThreadId]);
                }
            }
        }

        /// <summary>
        /// Releases one read level and one write level; each release is a no-op if that lock is not
        /// held.
        /// </summary>
        public void Dispose()
        {
            ReleaseReadLock();
            ReleaseWriteLock();
        }
    }
}
