/*
 * A single API error, serialized as "error" and "error-description". The parameterless constructor
 * leaves both fields unset for deserializers and object initializers. The two-argument
 * constructor, and Create which wraps it, throw ArgumentNullException on a null argument but
 * accept empty strings.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace ZenvaLix.Headless.API.Models.V1.ViewModels
{
    [Serializable]
    public class ErrorViewModel
    {
        public ErrorViewModel() { }
        public ErrorViewModel(string description, string error)
        {
            Description = description ?? throw new ArgumentNullException(nameof(description));
            Error = error ?? throw new ArgumentNullException(nameof(error));
        }

        [JsonProperty("error-description")]
        [Required]
        public string Description { get; set; }
        [JsonProperty("error")]
        [Required]
        public string Error { get; set; }

        public static ErrorViewModel Create(string description, string error) => new ErrorViewModel(description, error);
    }
}
