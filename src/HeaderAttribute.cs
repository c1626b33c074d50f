/*
 * Declares two PropertyAttribute subclasses that only store strings for property drawers: a header
 * text with optional extra text, and a label type.
 */
using UnityEngine;

#region HEADER_ATTRIBUTE
public class HeaderAttribute : PropertyAttribute
{
    public string headerText;
    public string text;

    public HeaderAttribute( string header )	{ headerText = header; }
    public HeaderAttribute( string header, string text )	{ headerText = header; this.text = text; }
}
#endregion // HEADER_ATTRIBUTE

#region LABEL_ATTRIBUTE
public class LabelAttribute : PropertyAttribute 
{
    public string type;

    public LabelAttribute( string type )
    {
        this.type = type;
    }
}
#endregion // LABEL_ATTRIBUTE
