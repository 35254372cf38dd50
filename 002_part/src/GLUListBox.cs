/*
 * Implements a scrolling list box that hands its items, selection and item events to an inner
 * GLUButtonsList, which it holds as a scroll child. The inner list is created from the
 * GLUListBoxStyle's itemsControlStyle the first time itemsControl is read. Any replacement list is
 * rewired so its selection changes are re-raised with the list box as sender. Only vertical
 * scrolling is used: the horizontal offset is pinned to zero, the horizontal bar is switched off
 * on each scroll-view refresh, and the inner list is stretched to the viewport width. Mesh
 * generation is put off while the box is hidden and done on the next draw or serialization.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

/// <summary>
///     Класс - ListBox
/// </summary>
[Serializable]
[GLUVisualControl("Containers")]
public class GLUListBox : GLUScrollView
{

    #region events

    /// <summary>
    ///     Вызывается при изменении выделения в списке
    /// </summary>
    [GLUInspectableMember(GLUMemberGroup.Action)]
    public GLUControlEvent OnSelectionChanged;

    #endregion

    #region variables

    /// <summary>
    /// элементы списка
    /// </summary>
    protected GLUButtonsList _itemsControl = null;
    /// <summary>
    /// Reading this may create the inner list through CreateItemsControl. Assigning the instance
    /// already held is ignored; any other value goes through SetupItemsControl.
    /// </summary>
    [XmlAttribute("itemControl"), GLUEditWith("GLUControlEditor"), GLUInspectableMember(GLUMemberGroup.Appearance)]
    public virtual GLUButtonsList itemsControl
    {
        get
        {
            if (_itemsControl == null) CreateItemsControl();
            return _itemsControl;
        }
        set
        {
            if (_itemsControl != value) SetupItemsControl(value);
        }
    }

    /// <summary>
    /// OnAddItem, OnRemoveItem and OnItemsChanged live on the inner list, not here, so reading or
    /// setting them may create it. If it cannot be created, reads return null and writes are
    /// dropped.
    /// </summary>
    public GLUControlsListItemsEvent OnAddItem
    {
        get
        {
            if (itemsControl != null) return itemsControl.OnAddItem;
            return null;
        }
        set
        {
            if (itemsControl != null) itemsControl.OnAddItem = value;
        }
    }

    public GLUControlsListItemsEvent OnRemoveItem
    {
        get
        {
            if (itemsControl != null) return itemsControl.OnRemoveItem;
            return null;
        }
        set
        {
            if (itemsControl != null) itemsControl.OnRemoveItem = value;
        }
    }

    public GLUControlEvent OnItemsChanged
    {
        get
        {
            if (itemsControl != null) return itemsControl.OnItemsChanged;
            return null;
        }
        set
        {
            if (itemsControl != null) itemsControl.OnItemsChanged = value;
        }
    }

    /// <summary>
    /// Removes the previous inner list from the scroll children before adding the new one. It also
    /// overwrites the new list's OnSelectionChanged so that selection flows through
    /// SelectionChanged. A refresh runs at once unless one is already running or visual updates are
    /// suspended; in that case needToRefresh marks it for later.
    /// </summary>
    protected virtual void SetupItemsControl(GLUButtonsList value)
    {
        if (_itemsControl != null) RemoveScrollChild(_itemsControl);
        _itemsControl = value;
        if (_itemsControl != null)
        {
            _itemsControl.OnSelectionChanged = new GLUControlEvent(SelectionChanged);
            AddScrollChild(_itemsControl);
            if ((!refreshInProgress) && (!disableVisualUpdates)) Refresh();
            else needToRefresh = true;
        }
    }

    /// <summary>
    /// Re-raises the inner list's selection change with the list box, not the inner list, as
    /// sender.
    /// </summary>
    private void SelectionChanged(GLUControl sender)
    {
        if (OnSelectionChanged != null) OnSelectionChanged(this);
    }

    /// <summary>
    /// Requires a GLUListBoxStyle, whose itemsControlStyle supplies the button style for the new
    /// list. Assigning through the itemsControl property routes the list through SetupItemsControl.
    /// multiSelect is copied afterwards because it may have been set before any inner list existed.
    /// Failures are logged and leave the inner list null.
    /// </summary>
    private void CreateItemsControl()
    {
        if (style is GLUListBoxStyle)
        {
            try
            {
                GLUListBoxStyle s = style as GLUListBoxStyle;
                GLUButtonStyle bs = s.itemsControlStyle.style as GLUButtonStyle;
                itemsControl = new GLUButtonsList(this, 
                "itemsControl", new GLUNumber(), new GLUNumber(), new GLUNumber(), new GLUNumber(), 
                    true, 
                    bs);
                _itemsControl.multiSelect = _multiSelect;
            }
            catch (Exception e)
            {
                Debug.LogError(this + " CreateItemsControl: style = " + style + " " + e.Message + " " + e.StackTrace);
            }
        }
        else GLUDebug.LogError("Unable to create itemsControl from style " + style);
    }
    /// <summary>
    ///     Список элементов GLUListItem
    /// </summary>
    [GLUInspectableMember(GLUMemberGroup.Data)]
    public GLUList<GLUListItem> items
    {
        // Reads through itemsControl, so this depends on the inner list being creatable from the
        // current style.
        get
        {
            return itemsControl.items;
        }
        set
        {
            // Assigning the list instance already held does nothing.
            if (items != value)
            {
                SetupItems(value);
            }
        }

    }

    /// <summary>
    /// Keeps the horizontal offset at zero so the content only scrolls vertically.
    /// </summary>
    protected override void CorrectHorViewportOffset()
    {
        _viewportOffset.x = 0;
    }

    private void SetupItems(GLUList<GLUListItem> value)
    {
        itemsControl.items = value;
    }

    /// <summary>
    /// Последний выделенный элемент
    /// </summary>
    [XmlIgnore,]
    public GLUListItem lastSelectedItem
    {
        get
        {
            if (itemsControl != null) return itemsControl.lastSelectedItem;
            else
            {
                GLUDebug.LogWarning(this + " itemsControl == null");
                return null;
            }
        }
    }

    /// <summary>
    /// Флаг множественного выбора элементов
    /// </summary>
    private Boolean _multiSelect = false;
    /// <summary>
    /// The flag is kept here so it can be set before the inner list exists. It is pushed to the
    /// inner list when it changes here and when that list is created.
    /// </summary>
    [XmlAttribute("multiSelect"), GLUInspectableMember(GLUMemberGroup.Behaviour)]
    public Boolean multiSelect
    {
        get
        {
            return _multiSelect;
        }
        set
        {
            if (_multiSelect != value)
            {
                _multiSelect = value;
                if (_itemsControl != null) _itemsControl.multiSelect = value;
            }
        }
    }

    /// <summary>
    /// Список выбранных элементов
    /// </summary>
    [XmlIgnore]
    public List<GLUListItem> selectedItems
    {
        get
        {
            if (itemsControl != null) return itemsControl.selectedItems;
            else return null;
        }
    }

    /// <summary>
    /// Backed directly by _scrollChildren and left out of XML. SerializeToNode writes the inner
    /// list and the items separately.
    /// </summary>
    [XmlIgnore, GLUInspectableMember(GLUMemberGroup.Debug)]
    public override GLUList<GLUControl> scrollChildren
    {
        get
        {
            return _scrollChildren;
        }
        set
        {
            _scrollChildren = value;
        }
    }

    #endregion

    #region methods

    public GLUListBox()
    {
        acceptsChildren = false;
    }
    /// <summary>
    /// When no style is given, the style named listBox is used. SetupItems installs an empty list
    /// before the params items are appended to it.
    /// </summary>
    public GLUListBox(GLUObject parent, string name, GLUNumber x, GLUNumber y, GLUNumber width, GLUNumber height,
        Boolean visible, Boolean multiSelect, Boolean useSharedRenderTexture,
        GLUStyle style = null,
        params GLUListItem[] items)
        : base(parent, name, x, y, width, height, visible, style == null ? "listBox" : style)
    {
        acceptsChildren = false;
        this.multiSelect = multiSelect;
        SetupItems(new GLUList<GLUListItem>());
        this.items.AddRange(items);    
    }

    protected virtual void ItemControlRefreshed(GLUControl sender)
    {
        if (!disableVisualUpdates) Refresh();
    }

    #region style management
    /// <summary>
    /// After the base style is applied, the inner list receives the itemsControlStyle. Errors are
    /// logged instead of thrown.
    /// </summary>
    public override void ApplyStyle()
    {
        base.ApplyStyle();
        if (style is GLUListBoxStyle)
        {
            try
            {
                GLUListBoxStyle s = style as GLUListBoxStyle;
                itemsControl.style = s.itemsControlStyle;
            }
            catch
            {
                Debug.Log(this + " ApplyStyle error: style = " + style);
            }
        }
    }

    /// <summary>
    /// The inner list's style is looked up or created under this style's name plus _itemsControl;
    /// for example, listBox gives listBox_itemsControl.
    /// </summary>
    public override void FillStyleContent(GLUStyle style, GLUStyleSheet sheet)
    {
        base.FillStyleContent(style, sheet);
        if (style is GLUListBoxStyle)
        {
            GLUListBoxStyle s = style as GLUListBoxStyle;
            s.itemsControlStyle = itemsControl.GetStyle(sheet, style.name + "_itemsControl");
        }
    }

    /// <summary>
    /// Reuses the current style when it is a GLUListBoxStyle that CheckObject accepts for this
    /// control. Otherwise it builds a new style under the given name, fills it from this control
    /// and adds it to the sheet.
    /// </summary>
    public override GLUStyle GetStyle(GLUStyleSheet sheet, string name)
    {
        if (style is GLUListBoxStyle)
            if ((style as GLUListBoxStyle).CheckObject(this))
                return style;
        GLUListBoxStyle s = new GLUListBoxStyle();
        s.name = name;
        FillStyleContent(s, sheet);
        sheet.AddStyle(s);
        return s;
    }
    #endregion

    public void AddItem(string text, object obj)
    {
        AddItem(new GLUListItem(text, obj));
    }

    public GLUListItem AddItem(GLUListItem li)
    {
        items.Add(li);
        return li;
    }

    /// <summary>
    /// Besides removing the item, hides the control that displayed it and clears that control's
    /// tag, then refreshes.
    /// </summary>
    public void RemoveItem(GLUListItem li)
    {
        items.Remove(li);
        if (li.control != null)
        {
            li.control.visible = false;
            li.control.tag = null;
        }
        Refresh();
    }


    /// <summary>
    ///     Оповещает список о том, что его дочерний элемент изменился
    /// </summary>
    public override void ChildChanged(GLUObject child)
    {
        // Records whether the content was taller than the viewport before the change, and
        // refreshes only when that answer flips. For example, with a viewport 100 high, content
        // growing from 90 to 120 triggers a refresh, while growth from 120 to 150 does not.
        Boolean b = scrollAreaBounds.height > viewport.height;
        base.ChildChanged(child);
        if (b != (scrollAreaBounds.height > viewport.height))
        {
            Refresh();
        }
    }


    protected override void UpdateScrollBars()
    {
        // Reapplies the style only when it differs from the last one seen (oStyle). Visual updates
        // are suspended so that ApplyStyle does not start a nested refresh.
        if (style != oStyle)
        {
            if (style != null)
            {
                disableVisualUpdates = true;
                ApplyStyle();
                disableVisualUpdates = false;
            }
            oStyle = style;
        }
        vertScrollBar.disableVisualUpdates = true;
        // Showing or hiding the bar reruns the layout, which can change the content height. So
        // visibility is toggled and the layout redone until it matches whether the content
        // overflows.
        Boolean b = showVertScrollBar && (_viewport.height < scrollAreaBounds.height);
        while (b != vertScrollBar.visible)
        {
            vertScrollBar.visible = b;
            UpdateLayout();
            b = showVertScrollBar && (_viewport.height < scrollAreaBounds.height);
        }
        // Places the bar along the right edge at full client height. Its own updates stay
        // suspended until all three values are set, then it refreshes once.
        vertScrollBar.x = clientWidth - (int)vertScrollBar.width;
        vertScrollBar.y = 0;
        vertScrollBar.height = clientHeight;
        vertScrollBar.disableVisualUpdates = false;
        vertScrollBar.Refresh();
        // The thumb position is the scrolled fraction of the overflow. For example, content 300
        // high in a viewport 100 high with an offset y of -50 gives 50 / 200 = 0.25 of the way
        // from minValue to maxValue. When the content fits, the scroll resets to zero.
        if (vertScrollBar.visible)
            vertScrollBar.SetPosition(Mathf.Lerp(vertScrollBar.minValue, vertScrollBar.maxValue,
                -viewportOffset.y / (scrollAreaBounds.height - _viewport.height)));
        else if (_viewport.height >= scrollAreaBounds.height)
            SetVertScroll(0f);
    }

    /// <summary>
    /// Uses the terminal's focused control, not the child argument. If that control is a scroll
    /// child outside the visible bounds, the view scrolls toward it. An edge before the view's
    /// start scrolls to that edge; an edge past the view's end scrolls by the overshoot. For
    /// example, with vbYMin 0, vbYMax 100 and an item ending at y 140, SetVertScroll gets 0 + 140 -
    /// 100 = 40.
    /// </summary>
    public override void ChildFocused(GLUControl child)
    {
        PrepareIntersectValues();
        GLUControl fc = GLU.terminal.focusedControl;
        if (HasScrollChild(fc))
        {
            Vector3 minPos = fc.CoordToParent(this, new Vector3(vbXMin, vbYMin));
            Vector3 maxPos = fc.CoordToParent(this, new Vector3(vbXMax, vbYMax));
            if (!fc.Contained((int)minPos.x, (int)minPos.y, (int)maxPos.x, (int)maxPos.y))
            {
                minPos = fc.ParentToParent(this, new Vector3(fc.bounds.xMin, fc.bounds.yMin));
                maxPos = fc.ParentToParent(this, new Vector3(fc.bounds.xMax, fc.bounds.yMax));
                if (vbXMin >= minPos.x) SetHorScroll(minPos.x);
                else if (vbXMax <= maxPos.x) SetHorScroll(vbXMin + maxPos.x - vbXMax);
                if (vbYMin >= minPos.y) SetVertScroll(minPos.y);
                else if (vbYMax <= maxPos.y) SetVertScroll(vbYMin + maxPos.y - vbYMax);
            }
        }
        focusedChild = child;
    }

    /// <summary>
    ///     Генерирует содержимое списка
    /// </summary>
    protected void InternalGenerateMeshes()
    {
        // Sets the inner list's width to the viewport width with its updates suspended, so only
        // the single Refresh below rebuilds it.
        itemsControl.disableVisualUpdates = true;
        itemsControl.width = viewport.width;
        itemsControl.disableVisualUpdates = false;
        itemsControl.Refresh();
    }

    protected override void RefreshScrollView()
    {
        // The horizontal bar is switched off on every refresh. A hidden list box skips mesh
        // generation and sets delayedMeshGeneration instead, which DefaultDraw and SerializeToNode
        // act on later.
        _showHorScrollBar = false;
        base.RefreshScrollView();
        if (visible)
        {
            InternalGenerateMeshes();
            delayedMeshGeneration = false;
        }
        else delayedMeshGeneration = true;
    }

    /// <summary>
    /// Set while meshes are pending because the box was hidden during a refresh. Both DefaultDraw
    /// overloads refresh first while it is set.
    /// </summary>
    private Boolean delayedMeshGeneration = false;
    public override void DefaultDraw(Vector3 offset, Vector3 scale)
    {
        if (delayedMeshGeneration) Refresh();
        base.DefaultDraw(offset, scale);
    }
    public override void DefaultDraw(Vector3 offset, Vector3 scale, int minX, int minY, int maxX, int maxY)
    {
        if (delayedMeshGeneration) Refresh();
        base.DefaultDraw(offset, scale, minX, minY, maxX, maxY);
    }

    /// <summary>
    ///     Очищает выборку
    /// </summary>
    public void ClearSelection()
    {
        // Unpresses each selected button before emptying the list returned by selectedItems.
        // Nothing happens when there is no inner list.
        if (selectedItems != null)
        {
            foreach (GLUListItem li in selectedItems)
            {
                if (li.control is GLUButton) (li.control as GLUButton).pressed = false;
            }
            selectedItems.Clear();
        }
    }

    private void ResetControls()
    {
        foreach (GLUControl control in scrollChildren)
        {
            control.visible = false;
            control.tag = null;
        }
    }

    /// <summary>
    /// After the base reset, resets each item's control; items without a control are skipped.
    /// </summary>
    public override void ResetState()
    {

        base.ResetState();
        if (items != null)
        {
            foreach (GLUListItem li in items)
            {
                if (li.control != null) li.control.Reset();
            }
        }
    }

    /// <summary>
    ///     Удаляет все элементы
    /// </summary>
    public void ClearItems()
    {
        if (itemsControl != null) itemsControl.ClearItems();
    }

    /// <summary>
    /// Выделяет <paramref name="item"/> элемент
    /// </summary>
    public void SelectItem(GLUListItem item)
    {
        if (itemsControl != null) itemsControl.SelectItem(item);
    }
    /// <summary>
    /// Выделяет <paramref name="index"/> элемент
    /// </summary>
    public void SelectItem(int index)
    {
        // Indexes outside 0 to items.Count - 1 are ignored.
        if (index > -1 && index < items.Count)
            if (itemsControl != null) itemsControl.SelectItem(index);
    }


    /// <summary>
    ///     Сериализует данный объект в формат Xml 
    /// </summary>
    /// <param name="doc">Документ для формирования узла</param>
    /// <param name="nodeName">Имя Xml объекта. Если имя не задано, то объект не будет идентифицирован как определённый объект</param>
    /// <returns>сгенерированный Xml объект</returns>
    public override XmlNode SerializeToNode(XmlDocument doc, string nodeName = "")
    {
        // Pending meshes are generated first so the inner list is current before it is written.
        if (delayedMeshGeneration)
        {
            InternalGenerateMeshes();
            delayedMeshGeneration = false;
        }
        // When the current style already matches this control, the style reference is written and
        // the inner list is omitted. Otherwise _style is cleared while the base writes the node,
        // so no style is written. The inner list is then written as an itemsControl child, and
        // _style is restored at the end.
        Boolean saveStyle = true;
        if (style is GLUListBoxStyle)
            if ((style as GLUListBoxStyle).CheckObject(this))
                saveStyle = false;
        GLUStyle savedStyle = _style;
        if (saveStyle) _style = null;
        XmlNode node = base.SerializeToNode(doc, nodeName);
        if (saveStyle) node.AppendChild(itemsControl.SerializeToNode(doc, false, "itemsControl"));
        node.Attributes.Append(doc.CreateAttribute("multiSelect")).Value = multiSelect.ToString();
        // The items element is added only for a non-empty list. The local variable named items
        // hides the property, hence this.items in the loop.
        if (items != null)
            if (items.Count > 0)
            {
                XmlNode items = node.AppendChild(doc.CreateNode(XmlNodeType.Element, "items", ""));
                foreach (GLUListItem li in this.items)
                    items.AppendChild(li.SerializeToNode(doc));
            }
        _style = savedStyle;
        return node;
    }

    public override void Parse(XmlNode n)
    {
        // The inner list is replaced through the itemsControl setter before multiSelect and items
        // are applied. Items read from XML replace the whole list. Boolean.Parse accepts true or
        // false in any letter case and throws FormatException otherwise.
        base.Parse(n);
        XmlNode itemsNode = n["itemsControl"];
        if (itemsNode != null) itemsControl = (GLUButtonsList)GLUButtonsList.Deserialize(itemsNode);
        XmlAttribute attr = n.Attributes["multiSelect"];
        if (attr != null) multiSelect = Boolean.Parse(attr.Value);
        itemsNode = n["items"];
        if (itemsNode != null)
        {
            GLUList<GLUListItem> list = new GLUList<GLUListItem>();
            foreach (XmlNode li in itemsNode) list.Add(GLUListItem.Deserialize(li));
            items = list;
        }
    }
    /// <summary>
    /// Clears the selection and items before destroying the inner list, then destroys the base.
    /// </summary>
    protected override void Destroy()
    {
        ClearSelection();
        ClearItems();
        GLUListBox.Destroy(itemsControl);
        base.Destroy();
    }

    /// <summary>
    /// Builds through the parameterless constructor, so the inner list and items come only from
    /// Parse or from later lazy creation.
    /// </summary>
    public static new GLUListBox Deserialize(XmlNode n)
    {
        GLUListBox r = new GLUListBox();
        r.Parse(n);
        return r;
    }

    /// <summary>
    /// Creates a visible, single-select 100 by 100 list box with the listBox style and no shared
    /// render texture.
    /// </summary>
    public static GLUListBox CreateDefault(GLUObject parent, string name, GLUNumber x, GLUNumber y)
    {
        return new GLUListBox(
            parent,
            name,
            x,
            y,
            new GLUNumber(100),
            new GLUNumber(100),
            true,
            false,
            false,
            "listBox");
    }
    #endregion
}
