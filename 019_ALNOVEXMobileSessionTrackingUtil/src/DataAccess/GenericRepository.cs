/*
 * Gives each SQLite entity type the same read, insert, update and delete operations. The
 * constructor takes one connection from IDatabaseConnection and keeps it. Every operation locks on
 * the IDatabaseConnection object, so repositories built over the same provider instance run their
 * calls one at a time. Each method catches any exception and returns 0 or a blank entity instead,
 * so callers cannot tell a failure from an empty result.
 */
using System;
using SQLite;

namespace ALNOVEX.Mobile.SessionTracking.Utilities.DataAccess
{
    public abstract class GenericRepository<TEntity> : IGenericRepository<TEntity> where TEntity : class, new()
    {
        #region variables

        private readonly SQLiteConnection _sqlLiteConnection;
        private readonly IDatabaseConnection _databaseConnection;

        #endregion

        #region constructor

        public GenericRepository(IDatabaseConnection databaseConnection)
        {
            this._databaseConnection = databaseConnection;
            // Fetched once here; every later call reuses this same connection.
            _sqlLiteConnection = this._databaseConnection.DbConnection();
        }

        #endregion

        #region methods

        public virtual int Delete(TEntity entity)
        {
            try
            {
                lock (_databaseConnection)
                {
                    return _sqlLiteConnection.Delete(entity);
                }
            }
            catch (Exception exe)
            {
                return 0;
            }
        }

        public virtual int DeleteAll()
        {
            try
            {
                lock (_databaseConnection)
                {
                    return _sqlLiteConnection.DeleteAll<TEntity>();
                }
            }
            catch (Exception exe)
            {
                return 0;
            }
        }

        /// <summary>
        /// Returns a new blank TEntity, never null, both for a missing key and after a failure.
        /// PropertyStorageRepository.SaveOrReplace relies on that blank entity to choose an insert.
        /// </summary>
        public virtual TEntity Get(string key)
        {
            try
            {
                lock (_databaseConnection)
                {
                    var entity = _sqlLiteConnection.Find<TEntity>(key);
                    if (entity == null)
                    {
                        entity = new TEntity();
                    }
                    return entity;
                }
            }
            catch (Exception exe)
            {
                return new TEntity();
            }
        }

        public virtual int Save(TEntity entity)
        {
            try
            {
                lock (_databaseConnection)
                {
                    // The table is ensured before each insert, so Save works on a fresh database.
                    // Update, Delete and DeleteAll skip this step.
                    CreateTable();
                    return _sqlLiteConnection.Insert(entity);
                }
            }
            catch (Exception exe)
            {
                return 0;
            }
        }

        public virtual int Update(TEntity entity)
        {
            try
            {
                lock (_databaseConnection)
                {
                    return _sqlLiteConnection.Update(entity);
                }
            }
            catch (Exception exe)
            {
                return 0;
            }
        }

        private void CreateTable()
        {
            _sqlLiteConnection.CreateTable<TEntity>();
        }

        #endregion

    }
}
