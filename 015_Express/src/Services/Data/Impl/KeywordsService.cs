/*
 * Fetches typeahead suggestions from the server (skills, general keywords and universal-search
 * suggestions) and keeps a local list of recently used keywords in the database. Each server call
 * builds a parameter object, passes it through ExecuteRequestAsync and returns that response
 * unchanged. Recent keywords are read and written through short-lived database contexts.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Express.Core.Extensions;
using Express.Core.Services.Data;
using Express.Core.Services.Rest;
using Express.Interfaces;
using Express.Interfaces.Mappers;
using Express.Mapper.Mappers;
using Express.MobileApi.Dto.Interfaces.Mobile;
using Express.MobileApi.Dto.Parameters.Autocomplete;
using Express.MobileApi.Dto.Parameters.Suggestions;
using Express.MobileApi.Dto.Parameters.Suggestions.Enums;
using Express.Models;
using Express.MyJobs.Mapper.Mappers;
using Express.MyJobs.Mapper.Parameters;
using Express.Queries;
using Express.Queries.Enums;
using Express.Services.Data.Impl.Queries;
using Express.Services.Data.Impl.Rest;
using Express.Services.Support;
using Serilog;
using Express.MobileApi.Dto.Interfaces.Suggestions;

namespace Express.Services.Data.Impl
{
	public class KeywordsService : DataServiceBase, IKeywordsService
	{
		public KeywordsService(
			IHeadersProviderService headersProviderService,
			ITokenRefreshService tokenRefreshService,
			ISecureStoreService secureStoreService,
			ISerializer serializer,
			IDatabaseContextFactory databaseContextFactory,
			IConfigurationService configurationService,
			IRestClientFactory restClientFactory,
			IConnectivityService connectivityService,
			ILogger logger,
			IFileCache fileCache) : base(headersProviderService, tokenRefreshService, secureStoreService, serializer, databaseContextFactory, configurationService, restClientFactory, connectivityService, logger, fileCache)
		{
		}

		/// <summary>
		/// Reads the base web API address from the current configuration each time it is accessed.
		/// </summary>
		private string BaseUrl => ConfigurationService.GetCurrentConfiguration().BaseWebApiAddress;


		/// <summary>
		/// Retrieves skills suggestions spanned across the Express member database (used to drive typeaheads governed for skills input fields).
		/// </summary>
		public async Task<Response<IEnumerable<string>>> GetSkillsSuggestions(string query, int? limit = null)
		{
			var queryOptions = new AutocompleteSkillsParams
			{
				Query = query
			};

			// Limit is set only when given, so a null limit leaves the parameter object's default
			// in place.
			if (limit != null)
				queryOptions.Limit = (int) limit;
			
			return await ExecuteRequestAsync(new GetAutoCompletionSkillsQuery(queryOptions));
		}

		/// <summary>
		/// Retrieves auto-completion suggestions spanned across the Express member database, across all 
		/// types of member data like job titles, industries, skills, etc. (used to drive typeaheads governed for general, non-typed input fields).
		/// </summary>
		public async Task<Response<IEnumerable<string>>> GetAutoCompletionSuggestions(string query, int? limit = null)
		{
			var queryOptions = new AutocompleteKeywordsParams
			{
				Query = query
			};

			// Same rule as for skills: a null limit keeps the default.
			if (limit != null)
				queryOptions.Limit = (int)limit;

			return await ExecuteRequestAsync(new GetAutoCompletionSuggestionsQuery(queryOptions));
		}

		/// <summary>
		/// Retrieves suggestions for the Universal Search based on input text
		/// </summary>
		public async Task<Response<ISuggestionsResponse>> GetSuggestions(string text, IEnumerable<SuggestionFilter> filters)
		{
			// Filters are passed as given, so null or empty filter lists reach the query
			// unchanged.
			var response =
				await ExecuteRequestAsync(
					new GetSuggestionsQuery(new SuggestionsParams
					{
						Text = text,
						Filters = filters
					}));

			return response;
		}

		/// <summary>
		/// Requests recent keywords with a count of 10, the same number SaveKeyword passes to
		/// DeleteRecentKeywords.
		/// </summary>
		public async Task<IEnumerable<IKeyword>> GetRecentKeywords()
		{
			using (var context = DatabaseContextFactory.CreateContext(DatabaseAccess.Read))
			{
				// The context is disposed only after the awaited read completes, because the await
				// sits inside the using block.
				return await context.DatabaseService.GetRecentKeywords(10);
			}
		}

		/// <summary>
		/// Saves the keyword and then calls DeleteRecentKeywords with 10, both through the same
		/// database context.
		/// </summary>
		public void SaveKeyword(IKeyword keyword)
		{
			using (var context = DatabaseContextFactory.CreateContext(DatabaseAccess.Read))
			{
				context.DatabaseService.SaveKeyword(keyword);
				context.DatabaseService.DeleteRecentKeywords(10);
			}
		}
	}
}
