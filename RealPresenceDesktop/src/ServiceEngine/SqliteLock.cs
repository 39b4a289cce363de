using System.Collections.Generic;
using System.Threading;
using RealPresenceDesktop.Utilities;
namespace RealPresenceDesktop.ServiceEngine
{
    /// <summary>
    /// Coordinates nested read and write access per database file across all instances, since
    /// the owner and count tables are static. Acquire and release must be called in pairs on the
    /// same thread, because each file's owner is recorded by managed thread id.
    /// </summary>
    public class SqliteLock
    {
        private static readonly object writeLocker = new object();
        // Readers and writers check each other's tables, so both take the same lock.
        private static readonly object readLocker = writeLocker;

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
        /// Re-entry depth per database file of its writing thread; 1 means a single acquire, and
        /// the entry is removed when the last release brings it back from 1.
        /// </summary>
        private static Dictionary<string, int> _writeEnterCountDict = new Dictionary<string, int>();
        private static Dictionary<string, int> _dbReadThreadIdDict = new Dictionary<string, int>();
        private static Dictionary<string, int> _readEnterCountDict = new Dictionary<string, int>();

        public void AcquireWriteLock()
        {
            int currentThreadId = Thread.CurrentThread.ManagedThreadId;
            lock (writeLocker)
            {
                // Waits while another thread writes or reads this connection, so a thread holding
                // a read lock can still take the write lock. The wait releases the lock and polls
                // every WAIT_TIME milliseconds with no timeout; ownership is recorded under the
                // same lock as the check.
                while (_dbWriteThreadIdDict.ContainsKey(_dbFilePath) && _dbWriteThreadIdDict[_dbFilePath] != currentThreadId ||
                    _dbReadThreadIdDict.ContainsKey(_dbFilePath) && _dbReadThreadIdDict[_dbFilePath] != currentThreadId)
                {
                    Monitor.Wait(writeLocker, WAIT_TIME);
                }
                if (!_dbWriteThreadIdDict.ContainsKey(_dbFilePath))
                {
                    _dbWriteThreadIdDict.Add(_dbFilePath, currentThreadId);
                    _writeEnterCountDict.Add(_dbFilePath, 1);
                    LogManager.Info("ThreadID: {0} get write key", Thread.CurrentThread.ManagedThreadId.ToString());
                }
                else
                {
                    // Same thread re-entering: only the depth grows, e.g. three acquires give a
                    // count of 3 and need three releases.
                    _writeEnterCountDict[_dbFilePath] += 1;
                    LogManager.Info("ThreadID: {0} get write key, Count : {1}", Thread.CurrentThread.ManagedThreadId.ToString(), _writeEnterCountDict[_dbFilePath]);
                }

            }

        }

        public void AcquireReadLock()
        {
            int currentThreadId = Thread.CurrentThread.ManagedThreadId;
            lock (readLocker)
            {
                // Another thread's write or read on this connection: wait (releasing the lock)
                // until it ends. This thread's own write lets it also read.
                while (_dbWriteThreadIdDict.ContainsKey(_dbFilePath) && _dbWriteThreadIdDict[_dbFilePath] != currentThreadId ||
                    _dbReadThreadIdDict.ContainsKey(_dbFilePath) && _dbReadThreadIdDict[_dbFilePath] != currentThreadId)
                {
                    Monitor.Wait(readLocker, WAIT_TIME);
                }
                if (!_dbReadThreadIdDict.ContainsKey(_dbFilePath))
                {
                    _readEnterCountDict.Add(_dbFilePath, 1);
                    _dbReadThreadIdDict.Add(_dbFilePath, currentThreadId);
                    LogManager.Info("ThreadID: {0} get read key", Thread.CurrentThread.ManagedThreadId.ToString());
                }
                else
                {
                    _readEnterCountDict[_dbFilePath] += 1;
                    LogManager.Info("ThreadID: {0} get read key, Count : {1}", Thread.CurrentThread.ManagedThreadId.ToString(), _readEnterCountDict[_dbFilePath]);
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
                if (_dbWriteThreadIdDict.ContainsKey(_dbFilePath) && _writeEnterCountDict[_dbFilePath] == 1)
                {
                    _dbWriteThreadIdDict.Remove(_dbFilePath);
                    _writeEnterCountDict.Remove(_dbFilePath);
                    LogManager.Info("ThreadID: {0} release write key", currentThreadId);
                }
                else if (_dbWriteThreadIdDict.ContainsKey(_dbFilePath))
                {
                    _writeEnterCountDict[_dbFilePath] -= 1;
                    LogManager.Info("ThreadID: {0} decrease write enter count to: {1}", currentThreadId, _writeEnterCountDict[_dbFilePath]);
                }
            }
        }


        public void ReleaseReadLock()
        {
            int currentThreadId = Thread.CurrentThread.ManagedThreadId;
            lock (readLocker)
            {
                if (_dbReadThreadIdDict.ContainsKey(_dbFilePath) && _readEnterCountDict[_dbFilePath] == 1)
                {
                    _dbReadThreadIdDict.Remove(_dbFilePath);
                    _readEnterCountDict.Remove(_dbFilePath);
                    LogManager.Info("ThreadID: {0} release read key", currentThreadId);
                }
                else if (_dbReadThreadIdDict.ContainsKey(_dbFilePath))
                {
                    _readEnterCountDict[_dbFilePath] -= 1;
                    LogManager.Info("ThreadID: {0} decrease read enter count to: {1}", currentThreadId, _readEnterCountDict[_dbFilePath]);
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
