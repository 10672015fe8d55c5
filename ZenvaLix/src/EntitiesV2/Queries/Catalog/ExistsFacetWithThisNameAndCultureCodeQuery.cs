/*
 * Checks whether any product definition field with Facet = 1 already has a description with the
 * given culture code and display name, and returns one ExistsFacetResult row.
 */
using System.Collections.Generic;
using NHibernate;
using NHibernate.Transform;

namespace ZenvaLix.EntitiesV2.Queries.Catalog
{
	public class ExistsFacetResult
	{
		public string FacetExists { get; set; }
	}

	public class ExistsFacetWithThisNameAndCultureCode : ICannedQuery<ExistsFacetResult>
	{
		private readonly string _cultureCode;
		private readonly string _displayname;

		public ExistsFacetWithThisNameAndCultureCode(string cultureCode, string displayname)
		{
			_cultureCode = cultureCode;
			_displayname = displayname;
		}

		public IEnumerable<ExistsFacetResult> Execute(ISession session)
		{
			// The outer select has no FROM clause, so it always yields exactly one row. The CASE
			// returns the text 'True' or 'False', which is why FacetExists is a string rather than
			// a bool.
			var query = @"select 
							case when exists (
								select * from zenvaLix_ProductDefinitionField f 
									inner join zenvaLix_ProductDefinitionFieldDescription d
									on f.ProductDefinitionFieldId = d.ProductDefinitionFieldId
									where f.Facet = 1 AND d.CultureCode = :CultureCode AND d.DisplayName = :DisplayName)
							then 'True' 
							else 'False' END as FacetExists";

			var sqlQuery = session.CreateSQLQuery(query);
			sqlQuery.SetParameter("CultureCode",_cultureCode);
			sqlQuery.SetParameter("DisplayName", _displayname);
			sqlQuery.SetResultTransformer(new AliasToBeanResultTransformer(typeof(ExistsFacetResult)));

			return sqlQuery.List<ExistsFacetResult>();
		}
	}
}
