/*
 * Describes a module by name, icon, type string and page Type; Instance has no setter, so an
 * instance is supplied through SetInstance.
 */
using System;

namespace DALNONO.Mobile.Core.Rest.Models
{
    public interface IModuleType
    {
        string Name { get; set; }
        string Icon { get;set; }
        string Type { get; }
        Type PageType { get; }
        object Instance { get; }
        object GetMetadata();
        void SetInstance( object page);
    
    }

}
