/*
 * Wraps two geolocation requests, place autocomplete and place lookup. It maps their server DTOs
 * into Location models and carries over the error, success flag and type of the original response.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Express.Core.Services.Data;
using Express.Interfaces;
using Express.Interfaces.Mappers;
using Express.MobileApi.Dto.Parameters.Geo;
using Express.Models;
using Express.Queries.Enums;
using Express.Services.Data.Impl.Queries;
using Express.Services.Data.Impl.Rest;
using Express.Services.Support;
using Serilog;
using Express.Core.Services.Rest;

namespace Express.Services.Data.Impl
{
	public class GeoLocationService : DataServiceBase, IGeoLocationService
	{
		public GeoLocationService(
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
		/// The count limit is applied on the client after the response arrives. With count 10 and
		/// 15 predictions, only the first 10 become Locations, each keeping just the description as
		/// Address and the place id. A null value stays null.
		/// </summary>
		public async Task<Response<IEnumerable<Location>>> GetAutocomplete(string location, int count = 10)
		{
			var queryOptions = new GeoAutocompleteParams { Location = location };
			var result = await ExecuteRequestAsync(new GetLocationAutocompleteQuery(queryOptions));

			// Take and Select are lazy, so the mapping runs only when the returned sequence is
			// enumerated.
			return new Response<IEnumerable<Location>>
			{
				Error = result.Error,
				Succeed = result.Succeed,
				Value = result.Value?.Take(count).Select(a => new Location { Address = a.Description, PlaceId = a.PlaceId }),
				Type = result.Type
			};
		}

		/// <summary>
		/// A missing value yields a null Location in a response that still copies the original
		/// success flag and error.
		/// </summary>
		public async Task<Response<Location>> GetGeoLocation(string placeId)
		{
			var queryOptions = new GeoLocationParams { PlaceId = placeId };
			var result = await ExecuteRequestAsync(new GetGeoLocationQuery(queryOptions));

			var location = result.Value != null
				? new Location
				{
					Address = result.Value.Address,
					Latitude = result.Value.Latitude,
					Longitude = result.Value.Longitude,
					PlaceId = result.Value.PlaceId,
				}
				: null;

			return new Response<Location>
			{
				Error = result.Error,
				Succeed = result.Succeed,
				Value = location,
				Type = result.Type
			};
		}
	}
}
