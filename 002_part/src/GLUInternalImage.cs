/*
 * A graphic that draws a textured, bordered box as a generated mesh. Changing texture, borders or
 * rotation leads to Refresh, which rebuilds the mesh from the client size, the borders and the
 * texture's pixel size. Draw renders that mesh before the base drawing. The material is created on
 * first read and kept on the mesh. In XML, borders and rotation are written into the node only
 * when the current style doesn't describe this image.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Xml.Serialization;

[GLUInspectableMember(GLUMemberGroup.Appearance)]
public class GLUInternalImage : GLUInternalGraphic
{
    [GLUInspectableMember(GLUMemberGroup.Appearance)]
    [XmlIgnore]
    public override GLUMaterial material
    {
        // The first read creates a material from the terminal's image shader with no texture and
        // hands it to any existing mesh, so constructors that set material.mainTexture get a
        // material to write into.
        get
        {
            if (base.material == null)
            {
                base.material = new GLUMaterial(GLU.terminal.imageMaterial.shader.name, null, new GLUColor(1, 1), new Vector2(0, 0), new Vector2(1, 1));
                if (mesh != null)
                    mesh.material = base.material;
            }

            return base.material;
        }
        // Assigning null clears the stored material but leaves the mesh's current material in
        // place.
        set
        {
            base.material = value;
            if (mesh != null)
                if (value != null)
                    mesh.material = value;
        }
    }

    [XmlAttribute("rotation")]
    public GLURotation rotation
    {
        get
        {
            return _rotation;
        }
        set
        {
            if (_rotation != value)
            {
                _rotation = value;
                Refresh();
            }
        }
    }

    [XmlAttribute("borders")]
    [GLUInspectableMember(GLUMemberGroup.Appearance)]
    public GLUBorders borders
    {
        get
        {
            return _borders;
        }
        // Unlike rotation, a border change skips Refresh while disableVisualUpdates is set, so a
        // constructor can set several values and rebuild once.
        set
        {
            if (_borders != value)
            {
                _borders = value;
                if (!disableVisualUpdates)
                    Refresh();
            }
        }
    }

    [XmlIgnore]
    public GLUMesh mesh = null;

    [XmlIgnore]
    private GLURotation _rotation = GLURotation.reserved;
    private GLUBorders _borders = new GLUBorders(0, 0, 0, 0);

    public GLUInternalImage(string name, GLUNumber x, GLUNumber y, GLUNumber width, GLUNumber height, GLUTexture texture, GLUBorders borders, GLUHorizontalAlignment alignment, GLUVerticalAlignment verticalAlignment, GLUAnimationSet animationSet) :
        base(name, x, y, width, height, new GLUPadding(0), alignment, verticalAlignment, animationSet, null)
    {
        // Visual updates are held off while the texture and borders are set, and then a single
        // Refresh builds the mesh.
        disableVisualUpdates = true;
        material.mainTexture = texture;
        _borders = borders;

        disableVisualUpdates = false;
        Refresh();
    }

    public GLUInternalImage(GLUNumber x, GLUNumber y, GLUNumber width, GLUNumber height, GLUStyle style) :
        base(x, y, width, height, style)
    {
        disableVisualUpdates = true;
        disableVisualUpdates = false;
        Refresh();
    }

    public GLUInternalImage(GLUInternalImageStyle style) :
        base(style)
    {
        _borders = style.borders;
        Refresh();
    }

    // 1st do texture and borders settings
    public GLUInternalImage(string name, GLUTexture texture, GLUBorders borders, GLUAnimationSet animationSet) :
        base(name, new GLUNumber(0f), new GLUNumber(0f), new GLUNumber(-1f), new GLUNumber(-1f), new GLUPadding(0), GLUHorizontalAlignment.client, GLUVerticalAlignment.client, animationSet, null)
    {        
        material.mainTexture = texture;
        _borders = borders;
        // then this
        Refresh();
    }

    /// <summary>
    /// Copies borders and rotation straight into the fields, so unlike the setters, no Refresh
    /// happens here.
    /// </summary>
    public override void ApplyStyle()
    {
        base.ApplyStyle();

        if (style is GLUInternalImageStyle)
        {
            GLUInternalImageStyle _style = style as GLUInternalImageStyle;

            _borders = _style.borders;
            _rotation = _style.rotation;
        }
    }

    public GLUInternalImage() : base()
    {
        
    }

    /// <summary>
    /// Writes the field and refreshes every time, without the setter's change check or the
    /// disableVisualUpdates guard.
    /// </summary>
    private void BordersChanged(ref GLUBorders sender)
    {
        GLUDebug.Log(this + " BordersChanged");

        _borders = sender;
        Refresh();
    }

    public override void Draw(Vector3 offset, Quaternion rotation, Vector3 scale, Vector3 pivot)
    {
        // Only a generated, non-empty mesh is drawn; a mesh without a material gets this image's
        // material, which the getter creates if needed.
        if (mesh != null)
            if (!mesh.empty)
            {
                if (mesh.material == null)
                {
                    mesh.material = material;                    
                }
                mesh.Draw(clientDrawOffset + offset, rotation, scale, localDrawOffset, localDrawRotation, localDrawScale, pivot - clientDrawOffset);
            }
        base.Draw(offset, rotation, scale, pivot);
    }

    protected override void RefreshGraphicObject()
    {
        // Nothing is rebuilt while GLU.meshGeneration is off. An existing mesh is cleared and
        // reused rather than replaced.
        if (GLU.meshGeneration)
        {
            base.RefreshGraphicObject();

            if (mesh == null)
                mesh = new GLUMesh(new Mesh(), null);
            else
                mesh.Clear();

            mesh.material = material;
            
            // The size passed on is the texture's pixel size when a texture is set, and otherwise
            // the element's own width and height truncated to int. For example, a 64x32 texture on
            // a 200x100 image passes 64 and 32.
            int mW = (int)_width;
            int mH = (int)_height;
            if (material.mainTexture != null)
            {
                mW = material.mainTexture.textureWidth;
                mH = material.mainTexture.textureHeight;
            }

            GLU.GenerateBorderedBox(mesh, 0, 0, clientWidth, clientHeight,
                _borders.left, _borders.right, _borders.top, _borders.bottom,
                mW, mH, _rotation);
            mesh.Generate();

            editorSelectedMesh = null;
        }
    }

    protected override void Destroy()
    {
        base.Destroy();
        material = null;
        GLUMesh.Destroy(mesh);
        mesh = null;
    }

    #region serialization
    public override XmlNode SerializeToNode(XmlDocument doc, string nodeName = "")
    {
        // When the current style is a GLUInternalImageStyle that matches this image, the style
        // carries borders and rotation. Otherwise _style is cleared for the base call, borders and
        // any rotation other than ccw0 are written as attributes, and _style is restored
        // afterwards.
        bool _styleNotSuitable = true;
        if (style is GLUInternalImageStyle)
            if ((style as GLUInternalImageStyle).CheckObject(this, true))
                _styleNotSuitable = false;

        GLUStyle savedStyle = _style;
        if (_styleNotSuitable)
            _style = null;

        XmlNode v = base.SerializeToNode(doc, nodeName);

        if (_styleNotSuitable)
        {
            v.Attributes.Append(doc.CreateAttribute("borders")).Value = borders.ToString();
            if (rotation != GLURotation.ccw0)
                v.Attributes.Append(doc.CreateAttribute("rotation")).Value = rotation.ToString();
        }

        _style = savedStyle;
        return v;
    }

    public override void Parse(XmlNode n)
    {
        base.Parse(n);

        XmlAttribute a;

        // Base values are parsed first; borders and rotation then go through their setters and so
        // may refresh. A rotation name that is not a GLURotation member makes Enum.Parse throw.
        a = n.Attributes["borders"];
        if (a != null)
            borders = (GLUBorders)a.Value;

        a = n.Attributes["rotation"];
        if (a != null)
            rotation = (GLURotation)Enum.Parse(typeof(GLURotation), a.Value);
    }

    public override void FillStyleContent(GLUStyle style, GLUStyleSheet sheet)
    {
        base.FillStyleContent(style, sheet);

        if (style is GLUInternalImageStyle)
            (style as GLUInternalImageStyle).borders = borders;
    }

    /// <summary>
    /// Reuses the current style when it matches this image; otherwise builds a new
    /// GLUInternalImageStyle with the given name, fills it from this image and adds it to the
    /// sheet.
    /// </summary>
    public override GLUStyle GetStyle(GLUStyleSheet sheet, string name)
    {
        if (style is GLUInternalImageStyle)
            if ((style as GLUInternalImageStyle).CheckObject(this, true))
                return style;

        GLUInternalImageStyle s = new GLUInternalImageStyle();
        s.name = name;

        FillStyleContent(s, sheet);
        sheet.AddStyle(s);

        return s;
    }

    public override void Assign(GLUInternalGraphic ig)
    {
        base.Assign(ig);

        // Rotation is not copied, so an image assigned in place keeps its own rotation; Clone
        // copies it.
        if (ig is GLUInternalImage)
            borders = (ig as GLUInternalImage).borders;        
    }

    public override GLUInternalGraphic Clone()
    {
        GLUInternalImage n = new GLUInternalImage();
        n.Assign(this);
        n.rotation = rotation;
        return n;
    }

    /// <summary>
    /// Builds an untextured, borderless image at 0,0, centred in both directions, with a fresh
    /// animation set, and then attaches it to parent.
    /// </summary>
    public static GLUInternalImage CreateDefault(GLUObject parent, string name, GLUNumber width, GLUNumber height)
    {
        GLUInternalImage res = new GLUInternalImage(name, new GLUNumber(0f), new GLUNumber(0f), width, height, null, GLUBorders.zero, GLUHorizontalAlignment.center, GLUVerticalAlignment.middle, new GLUAnimationSet());                
        res.SetParent(parent);
        return res;
    }

    public static GLUInternalImage Deserialize(XmlNode n)
    {
        GLUInternalImage res = new GLUInternalImage();
        res.Parse(n);
        return res;
    }
    #endregion // serialization
}
