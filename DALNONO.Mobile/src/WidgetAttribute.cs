/*
 * Marks a class with one module id, at most once per class.
 */
using System;
namespace DALNONO.Mobile;

[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
public class WidgetAttribute : Attribute
{
    public string ModuleId { get; set; }

    public WidgetAttribute(string moduleId)
    {
        ModuleId = moduleId;
    }
}
