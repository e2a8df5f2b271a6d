/*
 * Holds a comment on a content item with its creator, text and time; all properties are plain
 * auto-properties that raise no change notifications.
 */
using BellaTo.Utils;
using Newtonsoft.Json;
using Plugin.Media.Abstractions;
using Prism.Mvvm;
using System;

namespace BellaTo.Domain.Model.Domain
{
    public class Comment : BindableBase
    {
        public string Id { get; set; }
        public string ContentId { get; set; }
        public DateTimeOffset CreationDate { get; set; }
        public string Text { get; set; }
        public UserBase Creator { get; set; }
    }
}
