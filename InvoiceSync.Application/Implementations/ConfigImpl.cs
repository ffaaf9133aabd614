/*
 * Stores configuration records as ConfigEntity rows keyed by NSRSBH and converts them to and from
 * ConfigDataObject. Each instance creates its own RepositoryContextManager in a field initializer,
 * and the constructor then asks it for the repository, so the initializer must run first. Queries
 * pass SQL where-clause strings to the repository, with NSRSBH embedded as a quoted literal after
 * its single quotes are doubled. Write methods turn a zero row count into false; Update and Delete
 * also turn exceptions into false, while Add lets them reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using InvoiceSync.Application.Services;
using InvoiceSync.Application.Conversion;
using InvoiceSync.Application.DataObjects;
using AutoMapper;
using InvoiceSync.Domain.Entities;
using InvoiceSync.Domain.Repositories;
using InvoiceSync.Infrastructure;

namespace InvoiceSync.Application.Implementations
{
    public class ConfigImpl:IConfigService
    {
        public IRepository<ConfigEntity> _repository;
        /// <summary>
        /// Created per instance before the constructor body runs, and the constructor relies on it
        /// being non-null.
        /// </summary>
        public IRepositoryContextManager _repositoryContextManager = new RepositoryContextManager();
        public ConfigImpl()
        {
            _repository = this._repositoryContextManager.GetRepository<ConfigEntity>();
        }

        public List<ConfigDataObject> GetAllListWithPtbm()
        {
            // The filter keeps only rows whose ptbm is neither null nor empty; entities are cast
            // to IAggregateRoot for the generic converter and back, with a fresh ConfigDataObject
            // as the template.
            List<ConfigEntity> configEntities = _repository.Get("(ptbm<>'' and ptbm is not null)").ToList();
            List<ConfigDataObject> configDataObjects = EntityToDataObject.ConvertEntityToDataObjectList(configEntities.Cast<IAggregateRoot>().ToList(), new ConfigDataObject()).Cast<ConfigDataObject>().ToList();
            return configDataObjects;
        }
        public List<ConfigDataObject> GetAllList()
        {
            // "1=1" is an always-true clause, so every row is returned.
            List<ConfigEntity> configEntities = _repository.Get("1=1").ToList();
            List<ConfigDataObject> configDataObjects = EntityToDataObject.ConvertEntityToDataObjectList(configEntities.Cast<IAggregateRoot>().ToList(), new ConfigDataObject()).Cast<ConfigDataObject>().ToList();
            return configDataObjects;
        }

        public bool Add(ConfigDataObject aggregateRoot)
        {
            try
            {
                ConfigEntity configEntity = (ConfigEntity)DataObjectToEntity.ConvertDataObjectToEntity(aggregateRoot, new ConfigEntity());
                int rowsAffected = this._repository.PersistNewItem(configEntity);
                if (rowsAffected == 0)
                {
                    return false;
                }
                return true;
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        public bool Update(ConfigDataObject configobj)
        {
            try
            {
                ConfigEntity configEntity = (ConfigEntity)DataObjectToEntity.ConvertDataObjectToEntity(configobj, new ConfigEntity());
                int rowsAffected = this._repository.PersistUpdatedItem(configEntity);
                if (rowsAffected == 0)
                {
                    return false;
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool Exist(string NSRSBH)
        {
            // Returns the repository's answer directly; unlike the write methods, it catches no
            // exceptions.
            return this._repository.Exists("NSRSBH='" + EscapeSqlLiteral(NSRSBH) + "'");
        }

        public bool Delete(string NSRSBH)
        {
            try
            {
                // Before conversion, the data object carries only NSRSBH, the key used to pick the
                // row to delete.
                ConfigDataObject configobj = new ConfigDataObject();
                configobj.NSRSBH = NSRSBH;
                ConfigEntity configEntity = (ConfigEntity)DataObjectToEntity.ConvertDataObjectToEntity(configobj, new ConfigEntity());
                int rowsAffected = this._repository.PersistDeletedItem(configEntity);
                if (rowsAffected == 0)
                {
                    return false;
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Null when nothing matches (indexing the empty list throws); a failing query reaches the
        /// caller. With several matches, the first.
        /// </summary>
        public ConfigDataObject GetConfigDataObject(string NSRSBH)
        {
            try
            {
                ConfigEntity configEntity = this._repository.Get("NSRSBH='" + EscapeSqlLiteral(NSRSBH) + "'").ToList()[0];
                ConfigDataObject configobj = (ConfigDataObject)EntityToDataObject.ConvertEntityToDataObject(configEntity, new ConfigDataObject());
                return configobj;
            }
            catch (ArgumentOutOfRangeException)
            {
                return null;
            }
        }

        private static string EscapeSqlLiteral(string value)
        {
            // Doubling each single quote keeps the value inside its quoted literal, so a'b becomes
            // a''b; null and empty values pass through unchanged.
            return string.IsNullOrEmpty(value) ? value : value.Replace("'", "''");
        }
    }
}
