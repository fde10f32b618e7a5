/*
 * Asynchronous client contract for the Bimplus service, grouped into authorization, projects,
 * element types, attribute templates and attributes, rooms, and disconnect. Most calls are scoped
 * by a team slug together with a project, template or room id. Connecting returns a remember-me
 * value that ReconnectAsync can later take in place of the credentials.
 */
using Integration.Bimplus.Http;
using Integration.Bimplus.Http.Dtos;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Serialization;

namespace Integration.Bimplus
{
  public interface IBimplusApi
  {
    // Authorization
    Task<BimplusRememberMe> ConnectAsync(string userId, string password);
    Task<bool> ReconnectAsync(BimplusRememberMe rememberMeToken);
    Task<IEnumerable<ClientTeamDto>> GetTeamsAsync();

    // Projects
    Task<IEnumerable<ProjectShortDto>> GetProjectsAsync(string teamSlug);
    /// <summary>
    /// The result is nullable, so callers must handle a missing id.
    /// </summary>
    Task<Guid?> GetDefaultAttributeTemplateIdAsync(string teamSlug, Guid projectId);

    // Element
    Task<IEnumerable<ElementTypeShortDto>> GetElementTypesAsync(string teamSlug, Guid projectId);
    Task<ElementTypeDto> GetElementTypeAsync(string teamSlug, Guid elementTypeId);

    // Attribute
    Task<ProjectAttributeTemplateDto> GetDefaultProjectAttributeTemplateAsync(string teamSlug, Guid projectId);
    Task<IEnumerable<ProjectAttributeTemplateDto>> GetProjectAttributeTemplatesAsync(string teamSlug);
    /// <summary>
    /// Returns attributes in groups; ExternalAttributeConverter flattens these groups into
    /// definitions.
    /// </summary>
    Task<IEnumerable<AttributeGroupDto>> GetRoomAttributesAsync(string teamSlug, Guid attributeTemplateId);
    Task<IEnumerable<AttributeDto>> GetGlobalAttributesAsync();
    Task<IEnumerable<AttributeDto>> GetProjectAttributesForRoomAsync(string teamSlug, Guid projectId);

    // Rooms
    Task<IEnumerable<ObjectDto>> GetRoomsAsync(string teamSlug, Guid projectId);
    Task<ObjectDto> GetRoomAsync(string teamSlug, Guid roomId);
    /// <summary>
    /// Returns a topology tree rooted at the room rather than a flat list.
    /// </summary>
    Task<TopologyRootDto> GetElementsInRoomAsync(string teamSlug, Guid roomId);
    Task<ObjectUpdateDto> UpdateRoomAsync(string teamSlug, Guid roomId, ObjectUpdateDto roomChanges);

    // Disconnect
    Task DisconnectAsync();
  }
}
