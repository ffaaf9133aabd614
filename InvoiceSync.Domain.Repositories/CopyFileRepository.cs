/*
 * Maps CopyFileEntity objects to rows of the SQLite table UT_COPYFILE. Add, Remove and Update only
 * register the entity on the shared IRepositoryContext, and the Persist* overrides carry out the
 * SQL through DbHelper. Rows are identified in three ways: by FPDM, NSRSBH and FPHM for updates
 * and existence checks, by FILENAME for deletes, and by ID for the finish update. List queries
 * left-join UT_CONFIG on NSRSBH and FJH so that config columns come back with each row. The value
 * of ISFINISHED decides which columns an update writes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using InvoiceSync.Domain;
using InvoiceSync.Domain.Entities;
using System.Data.SQLite;
using InvoiceSync.DBUtility;

namespace InvoiceSync.Domain.Repositories
{
    public class CopyFileRepository : Repository<CopyFileEntity>
    {
        /// <summary>
        /// Stays null if the constructor is given null, and DoAdd, DoRemove and DoUpdate then throw
        /// a NullReferenceException.
        /// </summary>
        private readonly IRepositoryContext repositoryContext;
        public CopyFileRepository(IRepositoryContext context) : base(context)
        {
            if (context != null)
                repositoryContext = context;
        }

        #region 重写父类方法
        protected override void DoAdd(CopyFileEntity aggregateRoot)
        {
            repositoryContext.RegisterNew(aggregateRoot, this);
        }

        protected override void DoRemove(CopyFileEntity aggregateRoot)
        {
            repositoryContext.RegisterDeleted(aggregateRoot, this);
        }

        protected override void DoUpdate(CopyFileEntity aggregateRoot)
        {
            repositoryContext.RegisterModified(aggregateRoot, this);
        }

        protected override bool DoExists(string where)
        {
            return DoPersistExistItem(where);
        }

        protected override bool DoExists(CopyFileEntity aggregateRoot)
        {
            return DoPersistExistItem(aggregateRoot);
        }

        protected override IEnumerable<CopyFileEntity> DoGet(string where)
        {
            return DoPersistGet(where);
        }

        protected override IEnumerable<CopyFileEntity> DoGetList(string where, string sort)
        {
            return DoPersistDoGetList(where, sort);
        }

        protected override IEnumerable<CopyFileEntity> DoGetList(string where, string sort, int pageNumber, int pageSize)
        {
            return DoPersistDoGetList(where, sort, pageNumber, pageSize);
        }
        #endregion

        #region 持久层方法

        /// <summary>
        /// Inserts one row from thirteen entity fields. FILENAME, FILEPATH and the BYZD columns are
        /// not written here; only DoPersistUpdatedItem and DoPersistFinishPDFItem set them.
        /// </summary>
        protected int DoPersistNewItem(CopyFileEntity aggregateRoot)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("insert into UT_COPYFILE(");
            builder.Append("NSRSBH, FPDM, FPHM, FPZL, KPRQ, HJJE, HJSE, ZFBZ, XFBZ, ISFINISHED,OPERATEDATE,FJH,FPPath)");
            builder.Append(" values (");
            builder.Append("@NSRSBH, @FPDM, @FPHM, @FPZL, @KPRQ, @HJJE, @HJSE, @ZFBZ, @XFBZ, @ISFINISHED, @OPERATEDATE, @FJH, @FPPath)");

            // ISFINISHED and OPERATEDATE sit fifth and sixth here but come last in the column
            // list. Binding is by name, so only the index assignments below must match this array.
            SQLiteParameter[] parameters ={
				            new SQLiteParameter("@NSRSBH", DbType.String)
							,new SQLiteParameter("@FPDM", DbType.String)
							,new SQLiteParameter("@FPHM", DbType.String)
							,new SQLiteParameter("@FPZL", DbType.String)
                            ,new SQLiteParameter("@ISFINISHED", DbType.String)
                            ,new SQLiteParameter("@OPERATEDATE", DbType.DateTime)
							,new SQLiteParameter("@KPRQ", DbType.DateTime)
							,new SQLiteParameter("@HJJE", DbType.String)
							,new SQLiteParameter("@HJSE", DbType.String)
							,new SQLiteParameter("@ZFBZ", DbType.String)
							,new SQLiteParameter("@XFBZ", DbType.String)
                            ,new SQLiteParameter("@FJH", DbType.String)
                            ,new SQLiteParameter("@FPPath", DbType.String)
                 };


            parameters[0].Value = aggregateRoot.NSRSBH;
            parameters[1].Value = aggregateRoot.FPDM;
            parameters[2].Value = aggregateRoot.FPHM;
            parameters[3].Value = aggregateRoot.FPZL;
            parameters[4].Value = aggregateRoot.ISFINISHED;
            parameters[5].Value = aggregateRoot.OPERATEDATE;
            parameters[6].Value = aggregateRoot.KPRQ;
            parameters[7].Value = aggregateRoot.HJJE;
            parameters[8].Value = aggregateRoot.HJSE;
            parameters[9].Value = aggregateRoot.ZFBZ;
            parameters[10].Value = aggregateRoot.XFBZ;
            parameters[11].Value = aggregateRoot.FJH;
            parameters[12].Value = aggregateRoot.FPPath;
            object rowsAffected = DbHelper.ExecuteNonQuery(builder.ToString(), parameters);
            // Returns the inserted-row count, or 0 when DbHelper reports that no row was written.
            if (Convert.ToInt32(rowsAffected) == 0)
            {
                return 0;
            }
            else
            {
                return Convert.ToInt32(rowsAffected);
            }

        }

        /// <summary>
        /// Picks its SET list from ISFINISHED. The string "1" marks the row finished and stores
        /// FILENAME and FILEPATH. Any other value, including null, resets IsFinished to 0 and
        /// refreshes FPZL, ZFBZ, XFBZ and OPERATEDATE. Both forms target the row matching FPDM,
        /// NSRSBH and FPHM.
        /// </summary>
        protected int DoPersistUpdatedItem(CopyFileEntity aggregateRoot)
        {
            StringBuilder builder = new StringBuilder();
            SQLiteParameter[] parameters;
            if (aggregateRoot.ISFINISHED == "1")
            {
                builder.Append("update UT_COPYFILE set IsFinished=1, FILENAME=@FILENAME, FILEPATH=@FILEPATH");

            }
            else {
                builder.Append("update UT_COPYFILE set IsFinished=0, FPZL=@FPZL, ZFBZ=@ZFBZ, XFBZ=@XFBZ,OPERATEDATE=@OPERATEDATE");
            }
            builder.Append(" where FPDM=@FPDM and NSRSBH=@NSRSBH and FPHM=@FPHM ");
            // One set of nine parameters serves both statements; each statement refers only to the
            // names in its own SET list and where clause.
            parameters = new SQLiteParameter[]{
				
                            new SQLiteParameter("@FPZL", DbType.String)
							,new SQLiteParameter("@ZFBZ", DbType.String)
							,new SQLiteParameter("@XFBZ", DbType.String)
                            ,new SQLiteParameter("@OPERATEDATE", DbType.DateTime)
                            ,new SQLiteParameter("@NSRSBH", DbType.String)
                            ,new SQLiteParameter("@FPDM", DbType.String)
		                     ,new SQLiteParameter("@FPHM", DbType.String)        
                            ,new SQLiteParameter("@FILENAME", DbType.String)
                            ,new SQLiteParameter("@FILEPATH", DbType.String)
            };
            parameters[0].Value = aggregateRoot.FPZL;
            parameters[1].Value = aggregateRoot.ZFBZ;
            parameters[2].Value = aggregateRoot.XFBZ;
            parameters[3].Value = aggregateRoot.OPERATEDATE;
            parameters[4].Value = aggregateRoot.NSRSBH;
            parameters[5].Value = aggregateRoot.FPDM;
            parameters[6].Value = aggregateRoot.FPHM;
            parameters[7].Value = aggregateRoot.FILENAME;
            parameters[8].Value = aggregateRoot.FILEPATH;



          
            object result = DbHelper.ExecuteNonQuery(builder.ToString(), parameters);
            if (Convert.ToInt32(result) == 0)
            {
                return 0;
            }
            else
            {
                return Convert.ToInt32(result);
            }
        }

        /// <summary>
        /// Removes every row carrying the entity's FILENAME, so all rows that share a file name are
        /// deleted together; returns how many were removed.
        /// </summary>
        protected int DoPersistDeletedItem(CopyFileEntity aggregateRoot)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("delete from UT_COPYFILE");
            builder.Append(" where FILENAME=@FILENAME ");
            SQLiteParameter[] parameters ={
					new SQLiteParameter("@FILENAME", DbType.String)			
			};
            parameters[0].Value = aggregateRoot.FILENAME;
            int result = DbHelper.ExecuteNonQuery(builder.ToString(), parameters);
            if (Convert.ToInt32(result) == 0)
            {
                return 0;
            }
            else
            {
                return Convert.ToInt32(result);
            }

        }

        /// <summary>
        /// Public, so it can be called directly as well as through PersistFinishPDFItem. It writes
        /// ISFINISHED and BYZD3 to BYZD6 onto the row with the entity's ID and returns the
        /// affected-row count, which is 0 when no row has that ID.
        /// </summary>
        public int DoPersistFinishPDFItem(CopyFileEntity aggregateRoot)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(" UPDATE [UT_COPYFILE] ");
            builder.Append(" SET [ISFINISHED] =@ISFINISHED, BYZD3=@BYZD3, BYZD4=@BYZD4, BYZD5=@BYZD5, BYZD6=@BYZD6");
            builder.Append(" WHERE [ID] = @ID ");
            SQLiteParameter[] parameters = {				
							new SQLiteParameter("@ISFINISHED",DbType.String),
                            new SQLiteParameter("@BYZD3",DbType.String),
                            new SQLiteParameter("@BYZD4",DbType.String),
                            new SQLiteParameter("@BYZD5",DbType.String),
                            new SQLiteParameter("@BYZD6",DbType.String),
	                        new SQLiteParameter("@ID",DbType.Int32)						
			};
            parameters[0].Value = aggregateRoot.ISFINISHED;
            parameters[1].Value = aggregateRoot.BYZD3;
            parameters[2].Value = aggregateRoot.BYZD4;
            parameters[3].Value = aggregateRoot.BYZD5;
            parameters[4].Value = aggregateRoot.BYZD6;
            parameters[5].Value = aggregateRoot.ID;


            object result = DbHelper.ExecuteNonQuery(builder.ToString(), parameters);
            if (Convert.ToInt32(result) == 0)
            {
                return 0;
            }
            else
            {
                return Convert.ToInt32(result);
            }
        }

        /// <summary>
        /// Counts the rows that match the appended where text; any count above zero gives true.
        /// </summary>
        protected bool DoPersistExistItem(string where)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("select count(*) from  UT_COPYFILE");
            builder.Append(" where " + where);
            SQLiteParameter[] parameters = {	new SQLiteParameter("@where", DbType.String)};
            parameters[0].Value = where;
            object result = DbHelper.ExecuteScalar(builder.ToString(), parameters);
            if (Convert.ToInt32(result) == 0)
            {
                return false;
            }
            else return true;
        }

        /// <summary>
        /// Reads only UT_COPYFILE columns, so no PATH from UT_CONFIG is filled in, unlike in the
        /// list queries below.
        /// </summary>
        protected IEnumerable<CopyFileEntity> DoPersistGet(string where)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("select * ");
            builder.Append(" from UT_COPYFILE");
            builder.Append(" where " + where);
            SQLiteParameter[] parameters = { new SQLiteParameter("@where", DbType.String) };
            parameters[0].Value = where;
            return DbHelper.QueryForList<CopyFileEntity>(builder.ToString(), parameters);
        }
        /// <summary>
        /// Joins each row to its UT_CONFIG row so that PATH comes back with it, and a row with no
        /// matching config gets a null PATH. Both tables have NSRSBH and FJH columns, so where or
        /// sort text that names them must qualify them with a. or b. to avoid an ambiguous-column
        /// error. No parameters are passed, so the text must be literal SQL.
        /// </summary>
        protected IEnumerable<CopyFileEntity> DoPersistDoGetList(string where, string sort)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("select a.*,b.PATH ");
            builder.Append(" from UT_COPYFILE a left join UT_CONFIG b on a.NSRSBH=b.NSRSBH and a.FJH=b.FJH");
            builder.Append(" where " + where);
            builder.Append(" order by " + sort);
            return DbHelper.QueryForList<CopyFileEntity>(builder.ToString(), null);
        }
        /// <summary>
        /// Wraps the join in a subquery aliased a, so where and sort can name the columns without a
        /// prefix. The page is then taken with LIMIT pageIndex*pageSize,pageSize; for example,
        /// pageIndex 0 with pageSize 50 returns the first 50 sorted rows.
        /// </summary>
        protected IEnumerable<CopyFileEntity> DoPersistDoGetList(string where, string sort, int pageIndex, int pageSize)
        {

            StringBuilder builder = new StringBuilder();


            // The subquery adds the PTBM, DSPTBM, ZCM and SQM columns from UT_CONFIG, not PATH as
            // the two-argument list does.
            builder.Append(" from (select a.*,b.PTBM,b.DSPTBM,b.ZCM,b.SQM ");
            builder.Append(" from UT_COPYFILE a left join UT_CONFIG b on a.NSRSBH=b.NSRSBH and a.FJH=b.FJH) a");
            builder.Append(" where " + where);
            builder.Append(" order by " + sort);
            SQLiteParameter[] parameters ={
					new SQLiteParameter("@where", DbType.String),
					new SQLiteParameter("@sort", DbType.String)
			};
            parameters[0].Value = where;
            parameters[1].Value = sort;


            string strTotal = "SELECT COUNT(*) " + builder.ToString();
            //总条数
            int totalCnt = DbHelper.QueryForObject<int>(strTotal, parameters);
            string strSql = string.Format("select a.*  {0} LIMIT {1},{2}", builder.ToString(), pageIndex * pageSize, pageSize);
            return DbHelper.QueryForList<CopyFileEntity>(strSql, parameters).AsEnumerable();

        }
        #endregion

        #region 对象本身持久化
        public override int PersistNewItem(CopyFileEntity aggregateRoot)
        {
            return DoPersistNewItem(aggregateRoot);
        }

        public override int PersistUpdatedItem(CopyFileEntity aggregateRoot)
        {
            return DoPersistUpdatedItem(aggregateRoot);
        }


        public override int PersistDeletedItem(CopyFileEntity aggregateRoot)
        {
            return DoPersistDeletedItem(aggregateRoot);

        }

        /// <summary>
        /// Routes to the targeted ID-based update rather than to an insert.
        /// </summary>
        public override int PersistFinishPDFItem(CopyFileEntity aggregateRoot)
        {
            return DoPersistFinishPDFItem(aggregateRoot);
        }

        #endregion

        /// <summary>
        /// An entity counts as existing when some row has the same FPDM, NSRSBH and FPHM, which is
        /// the same key DoPersistUpdatedItem updates by.
        /// </summary>
        protected bool DoPersistExistItem(CopyFileEntity aggregateRoot)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("select count(*) from  UT_COPYFILE  where FPDM=@FPDM and NSRSBH=@NSRSBH and FPHM=@FPHM ");
            SQLiteParameter[] parameters = {	new SQLiteParameter("@NSRSBH", DbType.String)
							,new SQLiteParameter("@FPDM", DbType.String)
							,new SQLiteParameter("@FPHM", DbType.String)};
            parameters[0].Value = aggregateRoot.NSRSBH;
            parameters[1].Value = aggregateRoot.FPDM;
            parameters[2].Value = aggregateRoot.FPHM;
            object result = DbHelper.ExecuteScalar(builder.ToString(), parameters);
            if (Convert.ToInt32(result) == 0)
            {
                return false;
            }
            else return true;
        }
    }
}
