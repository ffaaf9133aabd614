/*
 * Implements the copy-file service over a CopyFileEntity repository taken from a
 * RepositoryContextManager that each instance creates for itself. Write and lookup methods map a
 * CopyFileDataObject to a new CopyFileEntity with DataObjectToEntity, call the repository, and map
 * query results back with EntityToDataObject. Filter text is built by string concatenation, with
 * EscapeSql doubling single quotes in caller values. Update, Add, Delete, UpdatePDFFinish, Get and
 * Exists for a data object catch every exception and return 0, false or null, so a failure looks
 * like no row affected or nothing found; the other methods let exceptions propagate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using InvoiceSync.Application.Services;
using InvoiceSync.Domain.Repositories;
using InvoiceSync.Domain.Entities;
using InvoiceSync.Application.DataObjects;
using InvoiceSync.Application.Conversion;
using InvoiceSync.Infrastructure;

namespace InvoiceSync.Application.Implementations
{
    public class CopyFileImpl : ICopyFileService
    {
        #region Domain Repository
        public IRepository<CopyFileEntity> _repository;
        #endregion
        /// <summary>
        /// Repository context manager, responsible for
        /// insuring operation transaction for a single thread
        /// </summary>
        public IRepositoryContextManager _repositoryContextManager = new RepositoryContextManager();
        /// <summary>
        /// The field initializer runs before this body, so the context manager already exists when
        /// the repository is requested.
        /// </summary>
        public CopyFileImpl()
        {
            _repository = _repositoryContextManager.GetRepository<CopyFileEntity>();
        }

        /// <summary>
        /// Doubling each ' keeps a value inside its quoted SQL literal; null stays null and
        /// concatenates as empty text.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Only the first two '_'-separated parts are matched: "AB_12_x.pdf" gives FILENAME like
        /// '%AB_12%'. A name with no '_' returns false without querying, and a null name throws.
        /// </summary>
        public bool Exists(string FILENAME)
        {
            string[] fstrs = FILENAME.Split('_');
            if (fstrs.Length >= 2)
            {
                return _repository.Exists("FILENAME like '%" + EscapeSql(fstrs[0]) + "_" + EscapeSql(fstrs[1]) + "%'");
            }
            return false;
        }

        public bool Exists(CopyFileDataObject aggregateRoot)
        {
            try
            {
                var entity = DataObjectToEntity.ConvertDataObjectToEntity(aggregateRoot, new CopyFileEntity()) as CopyFileEntity;
                return _repository.Exists(entity);
            }
            catch (Exception e)
            {
                return false;
            }
        }

        public int Update(CopyFileDataObject aggregateRoot)
        {
            try
            {
                var entity = DataObjectToEntity.ConvertDataObjectToEntity(aggregateRoot, new CopyFileEntity()) as CopyFileEntity;
                 return _repository.PersistUpdatedItem(entity);
            }
            catch (Exception e)
            {
                return 0;
            }
        }
        public int Add(CopyFileDataObject aggregateRoot)
        {
            try
            {
                var entity = DataObjectToEntity.ConvertDataObjectToEntity(aggregateRoot, new CopyFileEntity()) as CopyFileEntity;
                return _repository.PersistNewItem(entity);
            }
            catch (Exception e)
            {
                return 0;
            }
        }
        /// <summary>
        /// Uses the same two-part match as Exists, ordered by a.id; a name with fewer than two
        /// parts returns null rather than an empty list.
        /// </summary>
        public List<CopyFileDataObject> GetList(string fileName)
        {
            string[] fstrs = fileName.Split('_');
            if (fstrs.Length >= 2)
            {
                List<CopyFileEntity> entities = _repository.GetList("a.FILENAME like '%" + EscapeSql(fstrs[0]) + "_" + EscapeSql(fstrs[1]) + "%'", "a.id").ToList();
                return (EntityToDataObject.ConvertEntityToDataObjectList(entities.Cast<IAggregateRoot>().ToList(), new CopyFileDataObject())).Cast<CopyFileDataObject>().ToList();
            }
            return null;
        }
        /// <summary>
        /// Unfinished rows are those with ISFINISHED '0'; with a start date, only those whose
        /// OPERATEDATE is not before it. They come back oldest OPERATEDATE first.
        /// </summary>
        public List<CopyFileDataObject> GetAllNotFinisedList(DateTime? startDate)
        {
            // The start date is applied in memory after every unfinished row is fetched; Where
            // keeps the query's OPERATEDATE order.
            List<CopyFileEntity> entitys = _repository.GetList("a.ISFINISHED = '0'", "a.OPERATEDATE asc ").Where(x => startDate == null || x.OPERATEDATE >= startDate).ToList();
            return (EntityToDataObject.ConvertEntityToDataObjectList(entitys.Cast<IAggregateRoot>().ToList(), new CopyFileDataObject())).Cast<CopyFileDataObject>().ToList();
        }
        public List<CopyFileDataObject> GetAllNotFinisedList(string NSRSBH)
        {
            List<CopyFileEntity> entitys = _repository.GetList("a.ISFINISHED = '0' and a.NSRSBH='" + EscapeSql(NSRSBH) + "'", "a.OPERATEDATE asc").ToList();
            return (EntityToDataObject.ConvertEntityToDataObjectList(entitys.Cast<IAggregateRoot>().ToList(), new CopyFileDataObject())).Cast<CopyFileDataObject>().ToList();
        }
        /// <summary>
        /// Unlike UpdatePDFFinish, this catches no exception; it returns true only when exactly one
        /// row is updated.
        /// </summary>
        public bool FinishPDF(CopyFileDataObject aggregateRoot)
        {
            CopyFileEntity entity = DataObjectToEntity.ConvertDataObjectToEntity(aggregateRoot, new CopyFileEntity()) as CopyFileEntity;
            return _repository.PersistUpdatedItem(entity) == 1;
        }
        public int Delete(CopyFileDataObject aggregateRoot)
        {
            try
            {
                var entity = DataObjectToEntity.ConvertDataObjectToEntity(aggregateRoot, new CopyFileEntity()) as CopyFileEntity;
                return _repository.PersistDeletedItem(entity);
            }
            catch (Exception e)
            {
                return 0;
            }
        }

        /// <summary>
        /// 完成PDF下载
        /// </summary>
        public bool UpdatePDFFinish(CopyFileDataObject aggregateRoot)
        {
            try
            {
                CopyFileEntity entity = DataObjectToEntity.ConvertDataObjectToEntity(aggregateRoot, new CopyFileEntity()) as CopyFileEntity;
                // Returns true only when the repository reports exactly one affected row; zero or
                // several rows give false.
                return _repository.PersistFinishPDFItem(entity) == 1;
            }
            catch (Exception e)
            {
                return false;
            }
        }
        public CopyFileDataObject Get(string Where)
        {
            try
            {
                // Where is passed to the repository as given, and only the first row is kept; an
                // empty result throws on [0] and is returned as null.
                return EntityToDataObject.ConvertEntityToDataObject(_repository.Get(Where).ToList()[0], new CopyFileDataObject()) as CopyFileDataObject;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
    }
}
