/*
 * Style for combo controls that links separate styles for the embedded text edit and drop button,
 * plus flags to show and offset the button. CheckObject validates a control against this style
 * and, for combo controls, against both linked child styles; CreateDefault registers the default
 * combo button style on the shared default sheet.
 */
using System.Xml;
using System.Xml.Serialization;

public class GLUComboControlStyle : GLUControlStyle
{
    [GLUInspectableMember(GLUMemberGroup.Behaviour), XmlAttribute("textEditStyle"), GLUStyle(typeof(GLUTextEdit))]
    public GLUStyleLink textEditStyle;
    [GLUInspectableMember(GLUMemberGroup.Behaviour), XmlAttribute("comboButtonStyle"), GLUStyle(typeof(GLUButton))]
    public GLUStyleLink comboButtonStyle;
    [GLUInspectableMember(GLUMemberGroup.Behaviour)]
    public bool showComboButton = true;
    [GLUInspectableMember(GLUMemberGroup.Behaviour)]
    public int comboButtonOffset = 0;

    public GLUComboControlStyle(GLUStyleSheet sheet, string name) : base(sheet, name)
    {
    }

    public GLUComboControlStyle()
    {
    }

    /// <summary>
    /// Without a sheet the check fails at once; with callInherited the base check must pass before
    /// anything here is tested.
    /// </summary>
    public override bool CheckObject(object obj, bool callInherited)
    {
        if (stylesSheet == null)
            return false;

        bool result;
        if (callInherited)
            result = base.CheckObject(obj, callInherited);
        else
            result = true;
        if (result)
            if (obj is GLUComboControl)
            {
                GLUComboControl c = (obj as GLUComboControl);
                result = result && C(textEditStyle.style.CheckObject(c.textEdit, true));
                result = result && C(comboButtonStyle.style.CheckObject(c.comboButton, true));
                return result;
            }
            else
                return C(obj is IGLUControlsList);
        else
            return false;

    }

    public static void CreateDefault()
    {
        GLUButtonStyle comboButton = new GLUButtonStyle(GLUStyleSheet.defaultSheet, "comboButton", new GLUNumber(22, false, 1), new GLUNumber(22, false, 1),
            "GLU/Controls/Textures/ComboBox/combobutton_normal", "GLU/Controls/Textures/ComboBox/combobutton_hover", "GLU/Controls/Textures/ComboBox/combobutton_pressed",
            new GLUBorders(0), GLUPadding.zero, GLURotation.reserved, null, GLUHorizontalAlignment.center, 9, 3);
        comboButton.toggle = true;
        // The button's layer styles go onto the default sheet before the button style itself.
        comboButton.AddLayerStylesToSheet(GLUStyleSheet.defaultSheet);

        GLUStyleSheet.defaultSheet.AddStyle(comboButton);
    }
}
