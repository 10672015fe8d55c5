/*
 * Envelope that serializes a list of ErrorViewModel under "errors". The params constructor stores
 * the given array itself, so later changes to that array show through. Calling it with no
 * arguments yields an empty list, and passing a null array throws.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace ZenvaLix.Headless.API.Models.V1.ViewModels
{
    public class ErrorsViewModel
    {
        public ErrorsViewModel()
        {
        }

        public ErrorsViewModel(params ErrorViewModel[] errs)
        {
            Errors = errs ?? throw new ArgumentNullException(nameof(errs));
        }

        [JsonProperty("errors")]
        [Required]
        public IReadOnlyCollection<ErrorViewModel> Errors { get; set; }
    }
}
