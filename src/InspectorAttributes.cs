using System;

/// <summary>
/// Shows the field in the inspector only while the named bool field is set.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class ConditionalShowAttribute : Attribute
{
    public ConditionalShowAttribute(string conditionFieldName)
    {
        ConditionFieldName = conditionFieldName;
    }

    public string ConditionFieldName { get; private set; }
}

/// <summary>
/// Shows the field in the inspector without letting it be edited.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class ReadOnlyAttribute : Attribute
{
}
