namespace Integration.Bimplus
{
    using Http;
    using Http.Dtos;
    using Infrastructure.Extensions;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net.Http;
    using System.Net.Http.Formatting;
    using System.Text;
    using System.Threading.Tasks;

    /// <summary>
    /// Facade over the Bimplus HTTP endpoints. Every call fetches an authorized HttpClient from the
    /// handler first, and every non-success response is turned into a BimplusException.
    /// Unauthorized responses become the unauthorized subtype.
    /// </summary>
    public class BimplusApi : IBimplusApi
    {
        /// <summary>
        /// The bim plus room element type id
        /// </summary>
        internal static readonly Guid RoomElementTypeId = new Guid("885fb391-013b-4baa-b35b-1b50f6b7d31b");

        /// <summary>
        /// These template identifiers are fixed values and are not read from the service.
        /// </summary>
        internal static readonly Guid DefaultProjectAttributeTemplate = new Guid("96923b54-65ef-4457-a6c1-384b8ddd5a4a");

        internal static readonly Guid IfcCommonProjectAttributeTemplate = new Guid("78d63715-850f-4d9c-b8b0-d7769ed14d23");
        internal static readonly Guid IfcAdvancedProjectAttributeTemplate = new Guid("0149c4a8-4e84-4c40-bfdd-5dd63b109266");
        /// <summary>
        /// The handler owns authorization and supplies the HttpClient, so this class never touches
        /// tokens directly.
        /// </summary>
        private readonly IBimplusHttpClientHandler client;

        public BimplusApi(IBimplusHttpClientHandler client)
        {
            this.client = client;
        }

        /// <summary>
        /// Signs in and keeps only what a later ReconnectAsync needs. The password is not copied
        /// into the returned object, so it is not held beyond this call.
        /// </summary>
        public async Task<BimplusRememberMe> ConnectAsync(string userId, string password)
        {
            var response = await client.AuthorizeAsync(new BimplusLogin(userId, password));
            var rememberMe = new BimplusRememberMe
            {
                Server = response.Server,
                UserId = userId,
                ClientId = response.ClientId,
                ReconnectToken = response.ReconnectToken,
                ReconnectTokenExpiresUtc = response.ReconnectTokenExpiresUtc
            };
            return rememberMe;
        }

        /// <summary>
        /// Success means only that the handler returned a non-null result. No exception is mapped
        /// here, so anything the handler throws passes through unchanged.
        /// </summary>
        public async Task<bool> ReconnectAsync(BimplusRememberMe rememberMeToken) => await client.ReauthorizeAsync(rememberMeToken) != null;

        /// <summary>
        /// Gets the attributes configured for rooms in the synchronize template
        /// </summary>
        /// <param name="teamSlug">The team slug.</param>
        /// <param name="attributeTemplateId">The attribute template identifier.</param>
        /// <returns>The attributes defined on the configured property template, filtered by the attributes</returns>
        /// <exception cref="BimplusException">Thrown when the synchronize properties template does not exist/cannot be found.</exception>
        public async Task<IEnumerable<AttributeGroupDto>> GetRoomAttributesAsync(string teamSlug, Guid attributeTemplateId)
        {
            // The slug is checked before any request because it becomes a URL path segment.
            teamSlug.ThrowIfNull(nameof(teamSlug));
            var http = await client.GetHttpClientAsync();
            // The room element type id is the fixed RoomElementTypeId, wrapped in a task so
            // callers stay asynchronous.
            var roomElementTypeId = await GetRoomElementTypeIdAsync();
            var response = await BimplusHttpMethods.GetElementTypeAttributesAsync(http, teamSlug, roomElementTypeId, attributeTemplateId);
            if (!response.IsSuccessStatusCode)
            {
                throw await BimplusException.FromHttpResponseAsync(response);
            }
            // Materialized with AsList so callers can enumerate the result more than once without
            // reading the content again.
            return (await response.Content.ReadAsAsync<IEnumerable<AttributeGroupDto>>()).AsList();
        }

        public async Task<IEnumerable<AttributeDto>> GetGlobalAttributesAsync()
        {
            var response = await BimplusHttpMethods.GetFreeAttributesAsync(await client.GetHttpClientAsync());
            if (!response.IsSuccessStatusCode)
            {
                throw await BimplusException.FromHttpResponseAsync(response);
            }
            return (await response.Content.ReadAsAsync<IEnumerable<AttributeDto>>()).AsList();
        }

        public async Task<IEnumerable<AttributeDto>> GetProjectAttributesForRoomAsync(string teamSlug, Guid projectId)
        {
            teamSlug.ThrowIfNull(nameof(teamSlug));
            // Only attributes actually set on objects of type "Room" in this project are returned,
            // not every attribute that could be set.
            var response = await BimplusHttpMethods.GetProjectAttributesForObjectsOfTypeAsync(await client.GetHttpClientAsync(), teamSlug, projectId, "Room");
            if (!response.IsSuccessStatusCode)
            {
                throw await BimplusException.FromHttpResponseAsync(response);
            }
            return (await response.Content.ReadAsAsync<IEnumerable<AttributeDto>>()).AsList();
        }

        /// <summary>
        /// Gets the available teams
        /// </summary>
        /// <returns>The teams the user has access to</returns>
        public async Task<IEnumerable<ClientTeamDto>> GetTeamsAsync()
        {
            var response = await BimplusHttpMethods.GetTeamsAsync(await client.GetHttpClientAsync());
            if (!response.IsSuccessStatusCode)
            {
                throw await BimplusException.FromHttpResponseAsync(response);
            }
            return (await response.Content.ReadAsAsync<IEnumerable<ClientTeamDto>>()).AsList();
        }

        /// <summary>
        /// Gets the available bimplus projects.
        /// </summary>
        /// <param name="teamSlug">The team slug.</param>
        /// <returns>A list of available projects</returns>
        public async Task<IEnumerable<ProjectShortDto>> GetProjectsAsync(string teamSlug)
        {
            teamSlug.ThrowIfNull(nameof(teamSlug));
            var response = await BimplusHttpMethods.GetProjectsAsync(await client.GetHttpClientAsync(), teamSlug);
            if (!response.IsSuccessStatusCode)
            {
                throw await BimplusException.FromHttpResponseAsync(response);
            }
            return (await response.Content.ReadAsAsync<IEnumerable<ProjectShortDto>>()).AsList();
        }

        /// <summary>
        /// Gets the default property template identifier.
        /// </summary>
        /// <param name="teamSlug">The team slug.</param>
        /// <param name="projectId">The project identifier.</param>
        /// <returns>The template identifier, or null if none is configured</returns>
        public async Task<Guid?> GetDefaultAttributeTemplateIdAsync(string teamSlug, Guid projectId)
        {
            teamSlug.ThrowIfNull(nameof(teamSlug));
            var response = await BimplusHttpMethods.GetObjectsOfTypeProjectAsync(await client.GetHttpClientAsync(), teamSlug, projectId);
            if (!response.IsSuccessStatusCode)
            {
                throw await BimplusException.FromHttpResponseAsync(response);
            }

            var project = await response.Content.ReadAsAsync<ObjectDto>();
            // Each missing level, whether no project object, no "project" group or a null group,
            // gives null rather than an exception.
            if (project?.Attributes == null
                || !project.Attributes.TryGetValue("project", out var projectAttributes)
                || projectAttributes == null)
            {
                return null;
            }

            // The key contains a space and must match the attribute name the service returns
            // exactly.
            if (!projectAttributes.TryGetValue("properties template", out var templateIdString)
                || templateIdString == null)
            {
                return null;
            }

            // A value that is present but not a valid GUID also gives null, so callers cannot tell
            // it apart from an unconfigured template.
            return Guid.TryParse(templateIdString.ToString(), out var templateId)
                ? (Guid?)templateId
                : null;
        }

        /// <summary>
        /// Gets the element types defined in the bimplus model.
        /// </summary>
        /// <param name="teamSlug">The team slug.</param>
        /// <param name="projectId">The project identifier.</param>
        /// <returns>The element definition list</returns>
        public async Task<IEnumerable<ElementTypeShortDto>> GetElementTypesAsync(string teamSlug, Guid projectId)
        {
            teamSlug.ThrowIfNull(nameof(teamSlug));
            var response = await BimplusHttpMethods.GetElementTypesAsync(await client.GetHttpClientAsync(), teamSlug, projectId);
            if (!response.IsSuccessStatusCode)
            {
                throw await BimplusException.FromHttpResponseAsync(response);
            }
            return (await response.Content.ReadAsAsync<IEnumerable<ElementTypeShortDto>>()).AsList();
        }

        /// <summary>
        /// Gets a single element type
        /// </summary>
        /// <param name="teamSlug">The team slug.</param>
        /// <param name="elementTypeId">The element type id</param>
        /// <returns>The requested element type</returns>
        public async Task<ElementTypeDto> GetElementTypeAsync(string teamSlug, Guid elementTypeId)
        {
            teamSlug.ThrowIfNull(nameof(teamSlug));
            var http = await client.GetHttpClientAsync();
            // The URL is built inline instead of through BimplusHttpMethods. The slug is inserted
            // unescaped.
            var response = await http.GetAsync(string.Format("/v2/{0}/element-types/{1}", teamSlug, elementTypeId));
            if (!response.IsSuccessStatusCode)
            {
                throw await BimplusException.FromHttpResponseAsync(response);
            }
            return await response.Content.ReadAsAsync<ElementTypeDto>();
        }

        /// <summary>
        /// Gets the project attribute template for the configured template id.
        /// </summary>
        /// <param name="teamSlug">The team slug.</param>
        /// <param name="projectId">The project identifier.</param>
        /// <returns>The project attribute template for the configured template id.</returns>
        /// <exception cref="BimplusException">Thrown when a request to Bimplus fails</exception>
        public async Task<ProjectAttributeTemplateDto> GetDefaultProjectAttributeTemplateAsync(string teamSlug, Guid projectId)
        {
            teamSlug.ThrowIfNull(nameof(teamSlug));
            var templateId = await GetDefaultAttributeTemplateIdAsync(teamSlug, projectId);
            // No configured template is a normal case here and gives null, not an exception.
            if (templateId == null)
            {
                return null;
            }
            var response = await BimplusHttpMethods.GetProjectAttributeTemplateAsync(await client.GetHttpClientAsync(), teamSlug, templateId.Value);
            if (!response.IsSuccessStatusCode)
            {
                throw await BimplusException.FromHttpResponseAsync(response);
            }
            return await response.Content.ReadAsAsync<ProjectAttributeTemplateDto>();
        }

        public async Task<IEnumerable<ProjectAttributeTemplateDto>> GetProjectAttributeTemplatesAsync(string teamSlug)
        {
            teamSlug.ThrowIfNull(nameof(teamSlug));
            var response = await BimplusHttpMethods.GetProjectAttributeTemplatesAsync(await client.GetHttpClientAsync(), teamSlug);
            if (!response.IsSuccessStatusCode)
            {
                throw await BimplusException.FromHttpResponseAsync(response);
            }
            // This result is not passed through AsList, unlike the other list results, so it may
            // be a lazily read sequence.
            return await response.Content.ReadAsAsync<IEnumerable<ProjectAttributeTemplateDto>>();
        }

        /// <summary>
        /// Gets all room objects from bimplus in the specified team and for the specified project.
        /// </summary>
        /// <param name="teamSlug">The team slug.</param>
        /// <param name="projectId">The project identifier.</param>
        /// <returns>A list of objects</returns>
        public async Task<IEnumerable<ObjectDto>> GetRoomsAsync(string teamSlug, Guid projectId)
        {
            teamSlug.ThrowIfNull(nameof(teamSlug));
            return await GetObjectsOfTypeAsync(teamSlug, projectId, "Room", null);
        }

        /// <summary>
        /// Gets a single room object from the Bimplus API.
        /// </summary>
        /// <param name="teamSlug">The team slug.</param>
        /// <param name="roomId">The internal room object identifier.</param>
        /// <returns>The requested room object or null if the object cannot be found.</returns>
        public async Task<ObjectDto> GetRoomAsync(string teamSlug, Guid roomId)
        {
            teamSlug.ThrowIfNull(nameof(teamSlug));
            // The room id is passed where the project id normally goes, so the request is scoped
            // to that single object. OnlyOrDefault yields null when nothing matches.
            var rooms = await GetObjectsOfTypeAsync(teamSlug, roomId, "Room", null);
            return rooms.OnlyOrDefault();
        }

        /// <summary>
        /// Gets the elements in the specified room.
        /// </summary>
        /// <param name="teamSlug">The team slug.</param>
        /// <param name="roomId">The room identifier.</param>
        /// <returns>The room contents structure</returns>
        public async Task<TopologyRootDto> GetElementsInRoomAsync(string teamSlug, Guid roomId)
        {
            teamSlug.ThrowIfNull(nameof(teamSlug));
            var response = await BimplusHttpMethods.GetObjectsTopologyAsync(await client.GetHttpClientAsync(), teamSlug, roomId);
            if (!response.IsSuccessStatusCode)
            {
                throw await BimplusException.FromHttpResponseAsync(response);
            }
            return await response.Content.ReadAsAsync<TopologyRootDto>();
        }

        /// <summary>
        /// Updates the specified rooms with the specified attribute values
        /// </summary>
        /// <param name="teamSlug">The team's slug</param>
        /// <param name="roomId">The room's identifier</param>
        /// <param name="roomChanges">The changes to make</param>
        /// <returns>The result mapping for the changes, containing the external identifiers and the current room values after applying the changes</returns>
        public async Task<ObjectUpdateDto> UpdateRoomAsync(string teamSlug, Guid roomId, ObjectUpdateDto roomChanges)
        {
            teamSlug.ThrowIfNull(nameof(teamSlug));
            roomChanges.ThrowIfNull(nameof(roomChanges));
            // The type is forced to "Room" whatever the caller set, and the caller's object is
            // changed in place.
            roomChanges.Type = "Room";

            // The content is disposed when the method exits, after the response body has been
            // read.
            using var body = new StringContent(JsonConvert.SerializeObject(roomChanges), Encoding.UTF8, JsonMediaTypeFormatter.DefaultMediaType.MediaType);
            var response = await BimplusHttpMethods.PostObjectUpdateAsync(await client.GetHttpClientAsync(), teamSlug, roomId, body);
            if (!response.IsSuccessStatusCode)
            {
                throw await BimplusException.FromHttpResponseAsync(response);
            }
            return await response.Content.ReadAsAsync<ObjectUpdateDto>();
        }

        public async Task DisconnectAsync()
        {
            await client.DisconnectAsync();
        }

        /// <summary>
        /// Gets all objects matching the provided criteria from Bimplus.
        /// </summary>
        /// <param name="teamSlug">The team's slug</param>
        /// <param name="objectId">The project's unique identifier</param>
        /// <param name="objectType">The desired objects' type</param>
        /// <param name="propertyFlags">The properties to include when requesting the objects</param>
        /// <returns>A list of objects that match the specified criteria</returns>
        /// <exception cref="BimplusException">If the request fails.</exception>
        private async Task<IEnumerable<ObjectDto>> GetObjectsOfTypeAsync(string teamSlug, Guid objectId, string objectType, ObjectRequestProperties? propertyFlags = null)
        {
            var http = await client.GetHttpClientAsync();
            // With no flags, the overload without flags is used, which keeps the service's default
            // property selection.
            var response = propertyFlags.HasValue
                ? await BimplusHttpMethods.GetObjectsOfTypeAsync(http, teamSlug, objectId, objectType, propertyFlags.Value)
                : await BimplusHttpMethods.GetObjectsOfTypeAsync(http, teamSlug, objectId, objectType, false);
            if (!response.IsSuccessStatusCode)
            {
                throw await BimplusException.FromHttpResponseAsync(response);
            }
            return (await response.Content.ReadAsAsync<IEnumerable<ObjectDto>>()).AsList();
        }

        /// <summary>
        /// Kept asynchronous so that the source of the room type id can change without touching its
        /// callers.
        /// </summary>
        private Task<Guid> GetRoomElementTypeIdAsync() => Task.FromResult(RoomElementTypeId);
    }
}
