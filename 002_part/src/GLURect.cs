/*
 * Integer rectangle stored as min and max edges, with x, y, width and height views over them.
 * Moving x or y keeps the size, while changing width or height moves only the max edge. ToString
 * writes "(x, y, width, height)" and Parse reads that same form back.
 */
using UnityEngine;
using System.Xml.Serialization;

[System.Serializable]
public struct GLURect
{
    private int _xMin;
    private int _yMin;
    private int _xMax;
    private int _yMax;

    [XmlAttribute("xMin")]
    public int xMin
    {
        get
        {
            return _xMin;
        }
        set
        {
            if (_xMin != value)
            {
                _xMin = value;
            }
        }
    }
    [XmlAttribute("yMin")]
    public int yMin
    {
        get
        {
            return _yMin;
        }
        set
        {
            if (_yMin != value)
            {
                _yMin = value;
            }
        }
    }
    [XmlAttribute("xMax")]
    public int xMax
    {
        get
        {
            return _xMax;
        }
        set
        {
            if (_xMax != value)
            {
                _xMax = value;
            }
        }
    }
    [XmlAttribute("yMax")]
    public int yMax
    {
        get
        {
            return _yMax;
        }
        set
        {
            if (_yMax != value)
            {
                _yMax = value;
            }
        }
    }

    [GLUInspectableMember(GLUMemberGroup.Layout)]
    [XmlIgnore]
    public int width
    {
        get
        {
            return _xMax - _xMin;
        }
        // Sets xMax relative to the current xMin, so xMin must already be final; for example, xMin
        // 4 and width 10 give xMax 14.
        set
        {
            if (_xMax != _xMin + value)
                xMax = _xMin + value;
        }
    }
    [GLUInspectableMember(GLUMemberGroup.Layout)]
    [XmlIgnore]
    public int height
    {
        get
        {
            return _yMax - _yMin;
        }
        set
        {
            if (_yMax != _yMin + value)
                yMax = _yMin + value;
        }
    }

    [GLUInspectableMember(GLUMemberGroup.Layout)]
    [XmlIgnore]
    public int x
    {
        get
        {
            return _xMin;
        }
        // Shifts the whole rect: with xMin 2 and xMax 10 (width 8), setting x to 5 gives xMin 5
        // and xMax 13.
        set
        {
            if (_xMin != value)
            {
                int w = width;
                _xMin = value;
                xMax = w + _xMin;
            }
        }
    }

    [XmlIgnore]
    [GLUInspectableMember(GLUMemberGroup.Layout)]
    public int y
    {
        get
        {
            return _yMin;
        }
        set
        {
            if (_yMin != value)
            {
                int h = height;
                _yMin = value;
                yMax = h + _yMin;
            }
        }
    }


    public GLURect(int xMin, int yMin, int xMax, int yMax)
    {
        _xMin = xMin;
        _yMin = yMin;
        _xMax = xMax;
        _yMax = yMax;
    }

    public static GLURect Rect(int x, int y, int width, int height)
    {
        return new GLURect(x, y, x + width, y + height);
    }

    public static GLURect zero
    {
        get
        {
            return new GLURect(0, 0, 0, 0);
        }
    }

    public bool Contains(Vector3 p)
    {
        // Both edges count as inside, so a point on xMax or yMax is contained.
        return xMin <= p.x && p.x <= xMax && yMin <= p.y && p.y <= yMax;
    }

    public bool Contains(GLURect rect)
    {
        // The test passes when all four corners of rect lie inside, edges included.
        return Contains(new Vector3(rect.xMin, rect.yMin)) && Contains(new Vector3(rect.xMin, rect.yMax)) &&
            Contains(new Vector3(rect.xMax, rect.yMax)) && Contains(new Vector3(rect.xMax, rect.yMin));
    }

    public override string ToString()
    {
        return "(" + x.ToString() + ", " + y.ToString() + ", " + width.ToString() + ", " + height.ToString() + ")";
    }

    public Rect ToRect()
    {
        return new Rect(xMin, yMin, xMax - xMin, yMax - yMin);
    }

    /// <summary>
    /// Values are set in the order x, y, width, height, because width and height are applied
    /// relative to the x and y already set. On bad text the error is logged, and fields set before
    /// the failure keep their new values.
    /// </summary>
    public void Parse(string rawString)
    {
        try
        {
            int startFrom = rawString.IndexOf('(') + 1;
            int commaIndex = 0;

            commaIndex = rawString.IndexOf(',', startFrom);
            x = int.Parse(rawString.Substring(startFrom, commaIndex - startFrom).Trim());

            startFrom = commaIndex + 1;
            commaIndex = rawString.IndexOf(',', startFrom);
            y = int.Parse(rawString.Substring(startFrom, commaIndex - startFrom).Trim());

            startFrom = commaIndex + 1;
            commaIndex = rawString.IndexOf(',', startFrom);
            width = int.Parse(rawString.Substring(startFrom, commaIndex - startFrom).Trim());

            startFrom = commaIndex + 1;
            commaIndex = rawString.IndexOf(')', startFrom);
            height = int.Parse(rawString.Substring(startFrom, commaIndex - startFrom).Trim());
        }
        catch
        {
            Debug.LogError("GLURect: error parsing text " + rawString);
        }
    }    

    public GLURect(string txt)
    {
        // Zeroes every field first, which the struct constructor needs before it may call Parse on
        // this.
        this = new GLURect();
        this.Parse(txt);
    }

    /// <summary>
    /// Shifts every edge by value, so the rect moves diagonally by value in x and y and keeps its
    /// size.
    /// </summary>
    public static GLURect operator +(GLURect rc, int value)
    {
        return new GLURect(rc.xMin + value, rc.yMin + value, rc.xMax + value, rc.yMax + value);
    }

    public static GLURect operator +(GLURect rc, Vector2 value)
    {
        // Components are cast to int, which truncates toward zero: 1.7 moves by 1 and -1.7 by -1.
        return new GLURect(rc.xMin + (int)value.x, rc.yMin + (int)value.y, rc.xMax + (int)value.x, rc.yMax + (int)value.y);
    }

    public static GLURect operator +(GLURect a, GLURect b)
    {
        // Returns the bounding box of both rects; for example, edges (0,0,2,2) and (1,1,5,3) give
        // (0,0,5,3).
        return new GLURect(Mathf.Min(a._xMin, b._xMin), Mathf.Min(a._yMin, b._yMin), Mathf.Max(a._xMax, b._xMax), Mathf.Max(a._yMax, b._yMax));
    }

}
