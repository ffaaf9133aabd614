/*
 * Maps ConfigEntity objects to rows of the SQLite table UT_Config. Add, Remove and Update calls do
 * not touch the database; they register the entity, together with this repository, on the shared
 * IRepositoryContext. The Persist* overrides run the actual parameterised insert, update and
 * delete statements through DbHelper. Lookups take caller-supplied where and sort text that is
 * appended directly into the SQL, so callers must pass valid SQL expressions. Updates find a row
 * by NSRSBH and FJH, while deletes match on NSRSBH alone or on a list of NSRSBH values.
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
    public class ConfigRepository : Repository<ConfigEntity>
    {
        /// <summary>
        /// Stays null when the constructor receives null, and DoAdd, DoRemove and DoUpdate then
        /// throw a NullReferenceException, so a real context is needed for any change tracking.
        /// </summary>
        private readonly IRepositoryContext repositoryContext;
        public ConfigRepository(IRepositoryContext context) : base(context)
        {
            if (context != null)
                repositoryContext = context;
        }

        #region 重写父类方法
        /// <summary>
        /// Queues the entity on the context with this repository rather than writing it now; the
        /// insert statement itself lives in DoPersistNewItem, reached through PersistNewItem.
        /// </summary>
        protected override void DoAdd(ConfigEntity aggregateRoot)
        {
            repositoryContext.RegisterNew(aggregateRoot, this);
        }

        protected override void DoRemove(ConfigEntity aggregateRoot)
        {
            repositoryContext.RegisterDeleted(aggregateRoot, this);
        }

        protected override void DoUpdate(ConfigEntity aggregateRoot)
        {
            repositoryContext.RegisterModified(aggregateRoot, this);
        }

        /// <summary>
        /// The where text must be a complete SQL condition such as NSRSBH='x', because it is pasted
        /// after the keyword where.
        /// </summary>
        protected override bool DoExists(string where)
        {
            return DoPersistExistItem(where);
        }

        protected override bool DoExists(ConfigEntity aggregateRoot)
        {
            return DoPersistExistItem(aggregateRoot);
        }

        protected override IEnumerable<ConfigEntity> DoGet(string where)
        {
            return DoPersistGet(where);
        }

        protected override IEnumerable<ConfigEntity> DoGetList(string where, string sort)
        {
            return DoPersistDoGetList(where, sort);
        }

        protected override IEnumerable<ConfigEntity> DoGetList(string where, string sort, int pageNumber, int pageSize)
        {
            return DoPersistDoGetList(where, sort, pageNumber, pageSize);
        }
        #endregion

        #region 持久层方法

        /// <summary>
        /// Inserts one row built from the five entity fields and returns the affected-row count,
        /// which is 1 on success; any exception from DbHelper is rethrown to the caller.
        /// </summary>
        protected int DoPersistNewItem(ConfigEntity aggregateRoot)
        {
            try
            {
                StringBuilder builder = new StringBuilder();
                builder.Append("insert into UT_Config(NSRSBH,FJH,PATH,CXPL,QSSJ) values(@NSRSBH,@FJH,@PATH,@CXPL,@QSSJ)");

                SQLiteParameter[] parameters = {
					new SQLiteParameter("@NSRSBH", DbType.String),
                    new SQLiteParameter("@FJH", DbType.String),
                    new SQLiteParameter("@PATH", DbType.String),
                    new SQLiteParameter("@CXPL", DbType.String),
                    new SQLiteParameter("@QSSJ", DbType.String)
                     
                };
                parameters[0].Value = aggregateRoot.NSRSBH; parameters[1].Value = aggregateRoot.FJH;
                parameters[2].Value = aggregateRoot.PATH; parameters[3].Value = aggregateRoot.CXPL;
                parameters[4].Value = aggregateRoot.QSSJ;
                object rowsAffected = DbHelper.ExecuteNonQuery(builder.ToString(), parameters);

                // A null result and a zero count both give 0; any other count is returned
                // unchanged.
                if (rowsAffected != null && Convert.ToInt32(rowsAffected) != 0)
                {
                    return Convert.ToInt32(rowsAffected);
                }
                else
                {
                    return 0;
                }


            }
            catch (Exception e)
            {

                throw e;
            }

        }


        /// <summary>
        /// Changes PATH, CXPL and QSSJ on the row whose NSRSBH and FJH both match. Those two key
        /// columns are never rewritten here, so moving a config to another key takes a delete and
        /// an insert.
        /// </summary>
        protected int DoPersistUpdatedItem(ConfigEntity entity)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("Update UT_Config Set PATH=@PATH, CXPL= @CXPL, QSSJ= @QSSJ ");
            builder.Append("where NSRSBH = @NSRSBH and FJH=@FJH ");
            // System.Data.SQLite binds these parameters by name, so the array order only has to
            // agree with the index assignments below, not with the order in the SQL.
            SQLiteParameter[] parameters = {
					new SQLiteParameter("@NSRSBH", DbType.String),
                    new SQLiteParameter("@PATH", DbType.String),
                    new SQLiteParameter("@CXPL", DbType.String),
                    new SQLiteParameter("@QSSJ", DbType.String),
                     new SQLiteParameter("@FJH", DbType.String)

					
                };
            parameters[0].Value = entity.NSRSBH; parameters[1].Value = entity.PATH; parameters[2].Value = entity.CXPL;
            parameters[3].Value = entity.QSSJ;
            parameters[4].Value = entity.FJH;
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
        /// Deletes by NSRSBH in two modes. A plain value removes the rows equal to it. A value
        /// containing '(' is read as a list, and every row whose NSRSBH is not in that list is
        /// removed, so the listed IDs are the ones that survive.
        /// </summary>
        protected int DoPersistDeletedItem(ConfigEntity aggregateRoot)
        {
            StringBuilder builder = new StringBuilder();
            SQLiteParameter[] parameters = {
					new SQLiteParameter("@NSRSBH", DbType.String),
					
			};
            // Example: "('A', 'B')" is trimmed to "'A', 'B'" and split into "'A'" and " 'B'".
            // After trimming spaces and quotes these bind as @NSRSBH0=A and @NSRSBH1=B, giving not
            // in (@NSRSBH0,@NSRSBH1), which keeps only the rows for A and B.
            if (aggregateRoot.NSRSBH.Contains("("))
            {
                // Each ID of the list "('a','b')" is bound as a parameter of its own.
                string[] nsrsbhs = aggregateRoot.NSRSBH.Trim().Trim('(', ')').Split(',');
                string names = string.Empty;
                // Slot 0 keeps @NSRSBH, so the list parameters fill indexes 1 to n.
                Array.Resize(ref parameters, nsrsbhs.Length + 1);
                for (int i = 0; i < nsrsbhs.Length; i++)
                {
                    parameters[i + 1] = new SQLiteParameter("@NSRSBH" + i, nsrsbhs[i].Trim().Trim('\''));
                    names += (i == 0 ? "" : ",") + "@NSRSBH" + i;
                }
                builder.Append("delete from UT_Config where NSRSBH not in (" + names + ")");

            }
            else
            {
                builder.Append("delete from UT_Config where NSRSBH = @NSRSBH");
            }
            parameters[0].Value = aggregateRoot.NSRSBH;
            // Returns the number of deleted rows, or 0 when nothing matched.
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
        /// Any non-zero count means true, including a condition that matches several rows.
        /// </summary>
        protected bool DoPersistExistItem(string where)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("select count(1) from UT_Config");
            builder.Append(" where " + where);
            SQLiteParameter[] parameters = {
					new SQLiteParameter("@where", DbType.String)};
            parameters[0].Value = where;
            object result = DbHelper.ExecuteScalar(builder.ToString(), parameters);
            if (Convert.ToInt32(result) == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        /// <summary>
        /// Returns every column of the matching rows, mapped to ConfigEntity by
        /// DbHelper.QueryForList.
        /// </summary>
        protected IEnumerable<ConfigEntity> DoPersistGet(string where)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("select * from ut_config");
            builder.Append(" where " + where);
            SQLiteParameter[] parameters ={	new SQLiteParameter("@where", DbType.String)};
            parameters[0].Value = where;
            return DbHelper.QueryForList<ConfigEntity>(builder.ToString(), parameters);
        }

        /// <summary>
        /// Works like DoPersistGet, then orders by sort, which must be a valid order by expression
        /// such as a column name with an optional desc.
        /// </summary>
        protected IEnumerable<ConfigEntity> DoPersistDoGetList(string where, string sort)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("select * from ut_config");
            builder.Append(" where " + where);
            builder.Append(" order by " + sort);
            SQLiteParameter[] parameters = {
					new SQLiteParameter("@where", DbType.String),
					new SQLiteParameter("@sort", DbType.String)
			};
            parameters[0].Value = where;
            parameters[1].Value = sort;
            return DbHelper.QueryForList<ConfigEntity>(builder.ToString(), parameters);
        }

        /// <summary>
        /// Pages with SQLite's LIMIT offset,count and a zero-based pageIndex. For example,
        /// pageIndex 2 with pageSize 10 gives LIMIT 20,10, which is rows 21 to 30 of the sorted
        /// result.
        /// </summary>
        protected IEnumerable<ConfigEntity> DoPersistDoGetList(string where, string sort, int pageIndex, int pageSize)
        {
            StringBuilder builder = new StringBuilder();

            // The fragment begins at from so the same text can be prefixed both by SELECT COUNT(*)
            // and by select a.*.
            builder.Append(" from (select * from ut_config) a ");

            builder.Append(" where " + where);
            builder.Append(" order by " + sort);
            SQLiteParameter[] parameters = {
					new SQLiteParameter("@where", DbType.String),
					new SQLiteParameter("@sort", DbType.String)
			};
            parameters[0].Value = where;
            parameters[1].Value = sort;


            string strTotal = "SELECT COUNT(*) " + builder.ToString();
            //总条数
            int totalCnt = DbHelper.QueryForObject<int>(strTotal, parameters);
            string strSql = string.Format("select a.*  {0} LIMIT {1},{2}", builder.ToString(), pageIndex * pageSize, pageSize);
            return DbHelper.QueryForList<ConfigEntity>(strSql, parameters).AsEnumerable();

        }
        #endregion

        #region 对象本身持久化
        /// <summary>
        /// Each public persist override delegates to the protected Do method of the same kind and
        /// returns its affected-row count.
        /// </summary>
        public override int PersistNewItem(ConfigEntity aggregateRoot)
        {
            return DoPersistNewItem(aggregateRoot);
        }

        public override int PersistUpdatedItem(ConfigEntity aggregateRoot)
        {
            return DoPersistUpdatedItem(aggregateRoot);
        }


        public override int PersistDeletedItem(ConfigEntity aggregateRoot)
        {
            return DoPersistDeletedItem(aggregateRoot);

        }

        /// <summary>
        /// Runs the same insert as PersistNewItem, so calling it adds a new UT_Config row.
        /// </summary>
        public override int PersistFinishPDFItem(ConfigEntity aggregateRoot)
        {
            return DoPersistNewItem(aggregateRoot);
        }

        #endregion

        protected bool DoPersistExistItem(ConfigEntity aggregateRoot)
        {
            return true;
        }
    }
}
