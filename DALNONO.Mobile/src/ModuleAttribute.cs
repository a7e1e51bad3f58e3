/*
 * Marks a view class with a module id; one class may carry several ids.
 */
using System;

namespace DALNONO.Mobile;
[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public class ModuleAttribute : Attribute
{
    public string ModuleId { get; set; }

    public ModuleAttribute(string moduleId)
    {
        ModuleId = moduleId;
    }
}
