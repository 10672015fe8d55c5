using System;
using umbraco.cms.businesslogic.media;
using umbraco.cms.businesslogic;
using System.Xml;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using umbraco.cms.businesslogic.web;

namespace ZenvaLix.Umbraco.UI {
  /// <summary>
  /// Uses a wrapper for umbraco media structure
  /// </summary>
  public class UmbracoMedia {
    #region Privates
    private int _mediaId;
    private int _parentId;
    private int[] _children;
    private Media _media;
    private string _url;
    private int _height;
    private int _width;
    private int _bytes;
    private string _extension;
    private string _text;
    #endregion

    #region Properties

    /// <summary>
    /// Gets the media object from umbraco
    /// </summary>
    public Media Media {
      get { return _media; }
      protected set {
        _media = value;
      }
    }

    /// <summary>
    /// Gets the parent id
    /// </summary>
    public int ParentId {
      get { return _parentId; }
      protected set {
        _parentId = value;
      }
    }

    /// <summary>
    /// Gets the url for the asset, should only be used with image or file content types as otherwise it will return empty
    /// </summary>
    public string Url {
      get { return _url; }
      protected set {
        _url = value;
      }
    }

    /// <summary>
    /// Gets the height of the asset, only applied to the image contenttype
    /// </summary>
    public int Height {
      get { return _height; }
      protected set {
        _height = value;
      }
    }

    /// <summary>
    /// Gets the width of the asset, only applied to the image contenttype
    /// </summary>
    public int Width {
      get { return _width; }
      protected set {
        _width = value;
      }
    }

    /// <summary>
    /// Gets the size in bytes of the asset, should only be used with file contenttypes as otherwise it will return zero
    /// </summary>
    public int Bytes {
      get { return _bytes; }
      protected set {
        _bytes = value;
      }
    }

    /// <summary>
    /// Gets the extension of this file, should only be used with file or image contenttypes
    /// </summary>
    public string Extension {
      get { return _extension; }
      protected set {
        _extension = value;
      }
    }

    /// <summary>
    /// Gets the text of this node
    /// </summary>
    public string Text {
      get { return _text; }
      protected set {
        _text = value;
      }
    }

    /// <summary>
    /// The array of childen id's for this node, should only be used with folder contenttypes
    /// </summary>
    public int[] Children {
      get { return _children; }
      protected set {
        _children = value;
      }
    }

    /// <summary>
    /// Returns whether the media object was found succesfully from the umbraco cms or not
    /// </summary>
    public bool Loaded {
      // ContentType and ParseMedia dereference Media, so check this before reading them.
      get { return Media != null; }
    }

    /// <summary>
    /// Gets the media type for this node
    /// </summary>
    public UmbracoContentType ContentType {
      get {
        // A media item without a content type maps to Unknown through the default case.
        string ctype = null;
        // The alias is lowercased so that matching does not depend on case, e.g. "Image" and
        // "IMAGE" both map to Image.
        if (Media.ContentType != null) 
          ctype = Media.ContentType.Alias.ToLower();

        switch (ctype) {
          case "image":
            return UmbracoContentType.Image;
          case "folder":
            return UmbracoContentType.Folder;
          case "file":
            return UmbracoContentType.File;
          default:
            return UmbracoContentType.Unknown;
        }
      }
    }

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the UmbracoMedia class
    /// </summary>
    /// <param name="mediaId">The id of the Media node</param>
    public UmbracoMedia(int mediaId) {
      // Outside the back office nothing loads, so Loaded stays false and every field keeps its
      // default.
      if (UmbracoContext.InUmbracoContext) {
        _mediaId = mediaId;
        if (LoadMedia(mediaId))
          ParseMedia();
      }
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Only an ArgumentException, taken to mean the id was not found, is caught; any other
    /// exception propagates to the caller.
    /// </summary>
    private bool LoadMedia(int mediaId) {
      try {
        _media = new Media(mediaId);
        return true;
      } catch (ArgumentException) {
        return false;
      }
    }

    /// <summary>
    /// Will parse all attributes for the media object
    /// </summary>
    private void ParseMedia() {
      Text = Media.Text;
      // This runs before the type switch, so even Unknown media gets its Text and ParentId.
      ParentId = GetParentId();

      switch (ContentType) {
        case UmbracoContentType.File:
          ParseAsImageOrFile();
          break;
        case UmbracoContentType.Image:
          ParseAsImageOrFile();
          break;
        case UmbracoContentType.Folder:
          ParseAsFolder();
          break;
        // Unknown media keeps an empty Url, zero sizes and null Children.
        case UmbracoContentType.Unknown:
          return;
      }
    }

    /// <summary>
    /// Properties are read from the serialized XML by their alias attribute; a value that fails to
    /// parse leaves the number at zero.
    /// </summary>
    private void ParseAsImageOrFile() {
      
      var doc = new XmlDocument();
              XmlNode mediaXml = Media.ToXml(doc, true);
      foreach (XmlNode node in mediaXml.ChildNodes) {
        foreach (XmlAttribute attribute in node.Attributes) {
          if (attribute.Name.Equals("alias", StringComparison.InvariantCultureIgnoreCase)) {
            if (attribute.Value.Equals("umbracoFile", StringComparison.OrdinalIgnoreCase))
              Url = node.InnerText;
            else if (attribute.Value.Equals("umbracoHeight", StringComparison.OrdinalIgnoreCase))
              int.TryParse(node.InnerText, out _height);
            else if (attribute.Value.Equals("umbracoWidth", StringComparison.OrdinalIgnoreCase))
              int.TryParse(node.InnerText, out _width);
            else if (attribute.Value.Equals("umbracoBytes", StringComparison.OrdinalIgnoreCase))
              int.TryParse(node.InnerText, out _bytes);
            else if (attribute.Value.Equals("umbracoExtension", StringComparison.OrdinalIgnoreCase))
              Extension = node.InnerText;
          }
        }
      }
    }

    /// <summary>
    /// Children holds only direct children, not descendants; an empty folder gives an empty array,
    /// never null.
    /// </summary>
    private void ParseAsFolder() {
      var doc = new XmlDocument();
      XmlNode mediaXml = Media.ToXml(doc, true);
     
      List<int> children = new List<int>();

      foreach (Media childMedia in Media.Children)
        children.Add(childMedia.Id);

      Children = children.ToArray();
    }

    /// <summary>
    /// A media item with no reachable parent reports -1.
    /// </summary>
    private int GetParentId() {
      try {
        return Media.Parent.Id;
      } catch (ArgumentException) {
        return -1;
      }
    }

    #endregion
  }
}
