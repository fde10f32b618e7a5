// Part of the stand-in IFC loader: reads the entity instances of an ISO 10303-21 (STEP) text
// file: "#id=TYPE(values);", values being $ (none), * (derived), numbers, 'strings', .ENUMS.,
// #references, (lists) and typed values TYPE(value). Complex instances "#id=(A()B());" are left out.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace IfcLoader;

public sealed record StepEntity(long Id, string Type, List<object> Values);

public sealed record StepRef(long Id);

public sealed record StepEnum(string Name);

public sealed record StepTyped(string Type, object Value);

public sealed class StepReader
{
    private readonly string text;
    private int pos;

    private StepReader(string text) => this.text = text;

    public static List<StepEntity> Read(string text)
    {
        var reader = new StepReader(text);
        var entities = new List<StepEntity>();
        while (reader.SkipSpace())
        {
            if (reader.text[reader.pos] != '#')
            {
                reader.SkipStatement();
                continue;
            }

            reader.pos++;
            var id = long.Parse(reader.Word(), CultureInfo.InvariantCulture);
            reader.SkipSpace();
            reader.pos++; // '='
            reader.SkipSpace();
            if (reader.text[reader.pos] != '(')
            {
                var type = reader.Word();
                if (reader.Value() is List<object> values)
                    entities.Add(new StepEntity(id, type, values));
            }

            reader.SkipStatement();
        }

        return entities;
    }

    private object Value()
    {
        SkipSpace();
        var c = text[pos];
        switch (c)
        {
            case '$':
            case '*':
                pos++;
                return null;
            case '#':
                pos++;
                return new StepRef(long.Parse(Word(), CultureInfo.InvariantCulture));
            case '\'':
                return String();
            case '"':
                var end = text.IndexOf('"', pos + 1);
                var binary = text.Substring(pos + 1, end - pos - 1);
                pos = end + 1;
                return binary;
            case '.':
                var close = text.IndexOf('.', pos + 1);
                var name = text.Substring(pos + 1, close - pos - 1);
                pos = close + 1;
                return new StepEnum(name);
            case '(':
                pos++;
                var list = new List<object>();
                SkipSpace();
                if (text[pos] == ')')
                {
                    pos++;
                    return list;
                }

                while (true)
                {
                    list.Add(Value());
                    SkipSpace();
                    if (text[pos++] == ')')
                        return list;
                }
        }

        var word = Word();
        if (char.IsLetter(word[0]))
        {
            var inner = (List<object>) Value();
            return new StepTyped(word, inner.Count > 0 ? inner[0] : null);
        }

        if (word.IndexOfAny(new[] { '.', 'E', 'e' }) >= 0)
            return double.Parse(word, NumberStyles.Float, CultureInfo.InvariantCulture);
        return long.Parse(word, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
    }

    /// <summary>A name or number: letters, digits and _ + - . up to the next delimiter.</summary>
    private string Word()
    {
        var start = pos;
        while (pos < text.Length && (char.IsLetterOrDigit(text[pos]) || "_+-.".IndexOf(text[pos]) >= 0))
            pos++;
        return text.Substring(start, pos - start);
    }

    /// <summary>A quoted string: '' is a quote; \X2\…\X0\ (UTF-16), \X\hh and \S\c are decoded.</summary>
    private string String()
    {
        var builder = new StringBuilder();
        pos++;
        while (true)
        {
            var c = text[pos++];
            if (c == '\'')
            {
                if (pos < text.Length && text[pos] == '\'')
                {
                    builder.Append('\'');
                    pos++;
                    continue;
                }

                return builder.ToString();
            }

            if (c == '\\' && Ahead("X2\\"))
            {
                pos += 3;
                while (!Ahead("\\X0\\"))
                {
                    builder.Append((char) int.Parse(text.Substring(pos, 4), NumberStyles.HexNumber));
                    pos += 4;
                }

                pos += 4;
            }
            else if (c == '\\' && Ahead("X\\"))
            {
                builder.Append((char) int.Parse(text.Substring(pos + 2, 2), NumberStyles.HexNumber));
                pos += 4;
            }
            else if (c == '\\' && Ahead("S\\"))
            {
                builder.Append((char) (text[pos + 2] + 128));
                pos += 3;
            }
            else if (c == '\\' && Ahead("\\"))
            {
                builder.Append('\\');
                pos++;
            }
            else
            {
                builder.Append(c);
            }
        }
    }

    private bool Ahead(string s) => string.CompareOrdinal(text, pos, s, 0, s.Length) == 0;

    /// <summary>Skips white space and comments; false at the end of the text.</summary>
    private bool SkipSpace()
    {
        while (pos < text.Length)
        {
            if (char.IsWhiteSpace(text[pos]))
                pos++;
            else if (Ahead("/*"))
                pos = text.IndexOf("*/", pos + 2, StringComparison.Ordinal) is var end and >= 0 ? end + 2 : text.Length;
            else
                return true;
        }

        return false;
    }

    /// <summary>Skips to after the next ';' outside strings and comments.</summary>
    private void SkipStatement()
    {
        while (SkipSpace())
        {
            var c = text[pos];
            if (c == '\'')
            {
                String();
                continue;
            }

            pos++;
            if (c == ';')
                return;
        }
    }
}
