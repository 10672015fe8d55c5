/*
 * Web-side tree source named by ServiceType, giving a root NodeItem and the children of a content
 * type and id.
 */
using System;
using System.Collections.Generic;
using ZenvaLix.Web.Models;

namespace ZenvaLix.Web
{
    public interface ITreeNodeService
    {
        string ServiceType { get; }
        NodeItem RootItem();
        IList<NodeItem> Children(String contentType, String contentId);
    }
}
