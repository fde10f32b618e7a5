/*
 * Extension methods that map each Bimplus REST call onto a relative URL and HTTP verb of an
 * HttpClient, without reading or checking the response. Callers get the raw HttpResponseMessage
 * and must check its status and parse the body into DTOs themselves. The client's BaseAddress
 * decides which server receives the request.
 */
namespace Integration.Bimplus.Http {
	using System;
	using System.Net.Http;
	using System.Threading.Tasks;
	using Integration.Bimplus.Http.Dtos;

	internal static class BimplusHttpMethods {
		public static Task<HttpResponseMessage> AuthorizeAsync(this HttpClient http, AuthorizeRequestDto authorize) {
			// Login and remember-me reauthorization post to the same endpoint and differ only in
			// the body sent.
			return http.PostAsJsonAsync("/v2/authorize", authorize);
		}

		public static Task<HttpResponseMessage> ReauthorizeAsync(this HttpClient http, ReauthorizeRequestDto authorize) {
			return http.PostAsJsonAsync("/v2/authorize", authorize);
		}

		public static Task<HttpResponseMessage> RevokeAsync(this HttpClient http) {
			// Logout is a DELETE on the same authorize path and sends no body.
			return http.DeleteAsync("/v2/authorize");
		}

		public static Task<HttpResponseMessage> GetTeamsAsync(this HttpClient http) {
			return http.GetAsync("/v2/teams");
		}

		public static Task<HttpResponseMessage> GetProjectAttributeTemplateAsync(this HttpClient http, string teamSlug, Guid templateId) {
			// Paths begin with '/', so they resolve against the root of BaseAddress and replace
			// any path it contains. The team slug is inserted verbatim, so it must already be a
			// valid path segment.
			return http.GetAsync($"/v2/{teamSlug}/projectattributetemplates/{templateId}");
		}

		public static Task<HttpResponseMessage> GetFreeAttributesAsync(this HttpClient http, bool distinct = true) {
			// A bool interpolates as 'True' or 'False', so the query reads, for example,
			// distinct=True.
			return http.GetAsync($"/v2/content/freeattributes?distinct={distinct}");
		}

		public static Task<HttpResponseMessage> GetProjectAttributeTemplatesAsync(this HttpClient http, string teamSlug) {
			return http.GetAsync("/v2/" + teamSlug + "/projectattributetemplates");
		}

		public static Task<HttpResponseMessage> GetElementTypeAttributesAsync(this HttpClient http, string teamSlug, Guid elementTypeId, Guid projectAttributeTemplate) {
			// Guids are written in their default hyphenated 'D' form in both the path and the
			// query.
			return http.GetAsync($"/v2/{teamSlug}/element-types/{elementTypeId}/attributetemplates?attributes=true&projectAttributeTemplate={projectAttributeTemplate}");
		}

		public static Task<HttpResponseMessage> GetProjectAttributesForObjectsOfTypeAsync(this HttpClient http, string teamSlug, Guid projectId, string objectType) {
			return http.GetAsync($"/v2/{teamSlug}/projects/{projectId}/attributes?type={objectType}");
		}

		public static Task<HttpResponseMessage> GetProjectsAsync(this HttpClient http, string teamSlug) {
			return http.GetAsync("/v2/" + teamSlug + "/projects");
		}

		public static Task<HttpResponseMessage> GetElementTypesAsync(this HttpClient http, string teamSlug, Guid projectId) {
			return http.GetAsync($"/v2/{teamSlug}/projects/{projectId}/element-types");
		}

		public static Task<HttpResponseMessage> GetElementTypeAsync(this HttpClient http, string teamSlug, Guid elementTypeId) {
			return http.GetAsync($"/v2/{teamSlug}/element-types/{elementTypeId}");
		}

		public static Task<HttpResponseMessage> GetElementTypeTopologyAsync(this HttpClient http, string teamSlug) {
			return http.GetAsync("/v2/" + teamSlug + "/element-types/topology");
		}

		public static Task<HttpResponseMessage> GetObjectsOfTypeAsync(this HttpClient http, string teamSlug, Guid anyObjectId, string objectType, bool internalData) {
			return http.GetAsync($"/v2/{teamSlug}/objects/{anyObjectId}?type={objectType}&internal={internalData}");
		}

		public static Task<HttpResponseMessage> GetObjectsOfTypeAsync(this HttpClient http, string teamSlug, Guid anyObjectId, string objectType, ObjectRequestProperties propertyFlags) {
			// The flags enum is cast to its integer, so a combination of flags becomes one number
			// in the path. The internal flag is fixed to false here, unlike the overload above.
			return http.GetAsync($"/v2/{teamSlug}/objects/{anyObjectId}/properties/{(Int32)propertyFlags}?type={objectType}&internal=false");
		}

		public static Task<HttpResponseMessage> GetObjectsTopologyAsync(this HttpClient http, string teamSlug, Guid objectId) {
			return http.GetAsync($"/v2/{teamSlug}/objects/{objectId}/topology");
		}

		public static Task<HttpResponseMessage> GetObjectsOfTypeProjectAsync(this HttpClient http, string teamSlug, Guid projectId) {
			// The project id appears twice: as the object id in the path and as the projectId
			// query value.
			return http.GetAsync($"/v2/{teamSlug}/objects/{projectId}?projectId={projectId}");
		}

		public static Task<HttpResponseMessage> PostObjectUpdateAsync(this HttpClient http, string teamSlug, Guid anyObjectId, HttpContent content) {
			// Sends the given content with PUT to the object's path. The caller builds and
			// serializes the body.
			return http.PutAsync($"/v2/{teamSlug}/objects/{anyObjectId}", content);
		}
	}
}
