/*
 * Holds an RGBA colour as four public floats and lets the rest of the UI scale or combine colours
 * with it. It can be built from explicit components, from a grey level, or from a string such as
 * "(r,g,b,a)" through the implicit conversion, which parses with TryParseColor. The arithmetic
 * operators return Unity Color or GLUColor values unclamped, while scaling by a float or a Vector2
 * returns a new operand clamped to 0..1.
 */
using UnityEngine;
using System;
using System.Globalization;

[Serializable]
public struct GLUColorOperand {

    public float r;
    public float g;
    public float b;
    public float a;

    public override string ToString() {
        // Invariant culture keeps the decimal point as '.', so the output has the same bracketed
        // layout that TryParseColor reads back.
        return string.Format(CultureInfo.InvariantCulture, "({0},{1},{2},{3})", r, g, b, a);
    }

    public static bool TryParse(string s, ref GLUColor c) {
        return c.TryParseColor(s);
    }

    public static implicit operator GLUColorOperand(string s) {
        // A string that cannot be read yields transparent black (0,0,0,0), not a partially filled
        // colour.
        GLUColorOperand c = new GLUColorOperand(0f, 0f, 0f, 0f);
        if (c.TryParseColor(s))
            return c;
        else
            return new GLUColorOperand(0f, 0f, 0f, 0f);
    }

    /// <summary>
    /// Reads four words in turn with GLUString.GetWord, which advances pos, and writes them
    /// straight into r, g, b and a. A word that is not a number leaves its component at 0 without
    /// failing. The method returns false only when a read throws, and components written before
    /// that point keep their new values.
    /// </summary>
    public bool TryParseColor(string s) {
        int pos = 0;
        try {
            float.TryParse(GLUString.GetWord(ref pos, s, "(, "), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out r);
            float.TryParse(GLUString.GetWord(ref pos, s, ", "), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out g);
            float.TryParse(GLUString.GetWord(ref pos, s, ", "), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out b);
            float.TryParse(GLUString.GetWord(ref pos, s, "), "), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out a);
        } catch {
            return false;
        }
        return true;
    }
    
    /// <summary>
    /// Initializes a new instance of the <see cref="GLUColorOperand"/> struct.
    /// </summary>
    /// <param name="r">red component</param>
    /// <param name="g">green component</param>
    /// <param name="b">blue component</param>
    /// <param name="a">alpha component</param>
    public GLUColorOperand( float r, float g, float b, float a = 1.0f) {
        this.r = r;
        this.g = g;
        this.b = b;
        this.a = a;
    }

    /// <param name="g">grayscal component</param>
    /// <param name="a">alpha component</param>
    public GLUColorOperand(float g, float a=1.0f) {
        // A grey level sets all three colour channels to the same value, so (0.5) gives (0.5, 0.5,
        // 0.5, 1).
        this.r = this.g = this.b = g;
        this.a = a;
    }
    
    public override bool Equals(object obj) {
        if (obj is GLUColorOperand) {
            GLUColorOperand c = (GLUColorOperand)obj;
            // Components are compared with exact float equality, so values that differ only by
            // rounding are unequal.
            return a == c.a && b == c.b && g == c.g && r == c.r;
        }
        return false;
    }

    public static GLUColor operator *(GLUColorOperand a, GLUColor b) {
        return new GLUColor(a.r * b.r, a.g * b.g, a.b * b.b, a.a * b.a);
    }

    public static Color operator *(GLUColorOperand a, Color b) {
        return new Color(a.r * b.r, a.g * b.g, a.b * b.b, a.a * b.a);
    }

    public static Color operator +(GLUColorOperand a, Color b) {
        return new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a);
    }

    public static GLUColorOperand operator *(GLUColorOperand a, float b) {
        // Each product is clamped to 0..1, so (0.5, 0.8, 1, 1) * 2 gives (1, 1, 1, 1).
        return new GLUColorOperand(Mathf.Clamp(a.r  * b, 0.0f, 1.0f),
                                     Mathf.Clamp(a.g  * b, 0.0f, 1.0f),
                                     Mathf.Clamp(a.b * b, 0.0f, 1.0f),
                                     Mathf.Clamp(a.a * b, 0.0f, 1.0f));
    }

    public static GLUColorOperand operator *(GLUColorOperand a, Vector2 b) {
        // x scales the colour channels and y scales alpha, so (0.4, 0.4, 0.4, 0.5) * (2, 0.5)
        // gives (0.8, 0.8, 0.8, 0.25).
        return new GLUColorOperand(Mathf.Clamp(a.r * b.x, 0.0f, 1.0f),
                                     Mathf.Clamp(a.g * b.x, 0.0f, 1.0f),
                                     Mathf.Clamp(a.b * b.x, 0.0f, 1.0f),
									 Mathf.Clamp(a.a * b.y, 0.0f, 1.0f));
    }

    public static bool operator ==(GLUColorOperand a, GLUColorOperand b) {
        return a.a == b.a && a.b == b.b && a.g == b.g && a.r == b.r;
    }

    public static bool operator !=(GLUColorOperand a, GLUColorOperand b) {
        return !(a.a == b.a && a.b == b.b && a.g == b.g && a.r == b.r);
    }

    public override int GetHashCode() {
        return base.GetHashCode();
    }

}
