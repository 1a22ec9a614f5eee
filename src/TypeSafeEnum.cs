using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// Base of enums written as classes: each value is a static readonly field of the subclass,
/// values compare by reference and convert to and from the field's name.
/// </summary>
[Serializable]
public class TypeSafeEnum
{
    private static readonly List<TypeSafeEnum> s_Values = new List<TypeSafeEnum>();
    private string m_Name;

    public TypeSafeEnum()
    {
        s_Values.Add(this);
    }

    public override string ToString()
    {
        if (m_Name == null)
        {
            foreach (FieldInfo field in GetType().GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                if (ReferenceEquals(field.GetValue(null), this))
                    m_Name = field.Name;
            }
        }
        return m_Name;
    }

    public static implicit operator string(TypeSafeEnum value)
    {
        return value == null ? null : value.ToString();
    }

    /// <summary>
    /// Finds the value whose field has this name; null when none has.
    /// </summary>
    protected static TypeSafeEnum ImplicitOperator(string name)
    {
        return s_Values.Find(value => value.ToString() == name);
    }
}

/// <summary>
/// Lets the inspector pick a string field's value among the names of a TypeSafeEnum type.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class TypeSafeEnumAttribute : Attribute
{
    public TypeSafeEnumAttribute(Type enumType)
    {
        EnumType = enumType;
    }

    public Type EnumType { get; private set; }
}
