/*
 * Uploads a local image file to dam-storage/file as a base64 data URI with PUT, and deletes a
 * stored image by name. Both calls use the path {endpoint}/{visibility}/product/image/{name} and
 * send the stored bearer token.
 */
using IntegracaoMoovinV2.Models;
using Newtonsoft.Json;
using RestSharp;
using System;

namespace IntegracaoMoovinV2.Requests
{
    public class FileRequests
    {
        public static readonly string endpoint = "dam-storage/file";

        public static RestResponse SaveImage(string path, string visibility)
        {
            // Name and extension are taken from the last pieces after splitting on backslash and
            // on dot, e.g. C:\img\shoe.png gives the name shoe.png and the type png; a path with
            // no dot yields the whole path as the extension.
            string[] splitPath = path.Split('\\');
            string[] splitExtension = path.Split(".");
            string imageName = splitPath[^1];
            Dictionary<string,string> file = new Dictionary<string, string>();
            // The body becomes {"content":"data:image/png;base64,..."}, and GetBase64 reads the
            // whole file into memory to build it.
            file.Add("content", "data:image/" + splitExtension[^1] + ";base64," + GetBase64(path));
            string url = AppSettings.GetValue("url");
            var options = new RestClientOptions(url);

            var client = new RestClient(options);
            var request = new RestRequest($"{endpoint}/{visibility}/product/image/{imageName}", Method.Get)
                .AddHeader("X-Authorization", AppSettings.Token)
                .AddHeader("Content-Type", "application/json")
                .AddBody(JsonConvert.SerializeObject(file));

            // ExecutePut sends the request as PUT, whatever method it was built with.
            RestResponse response = client.ExecutePut(request);
            return response;
        }

        public static RestResponse DeleteImage(string visibility, string imageName)
        {
            string url = AppSettings.GetValue("url");
            var options = new RestClientOptions(url);

            var client = new RestClient(options);
            var request = new RestRequest($"{endpoint}/{visibility}/product/image/{imageName}", Method.Get)
                .AddHeader("X-Authorization", AppSettings.Token);

            // Delete sends the request as DELETE.
            RestResponse response = client.Delete(request);

            return response;
        }

        /// <summary>
        /// Reads every byte of the file at once and returns the standard base64 text of it.
        /// </summary>
        public static string GetBase64(string path)
        {
            byte[] bytes = System.IO.File.ReadAllBytes(path);
            return Convert.ToBase64String(bytes);
        }
    }
}
