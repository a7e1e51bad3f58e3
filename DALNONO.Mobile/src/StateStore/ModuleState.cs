using System.Collections.Generic;
using DALNONO.Mobile.Core.Rest.Models;

namespace DALNONO.Mobile.StateStore
{
    /// <summary>
    /// The portal's modules as parsed by Actions: all shown modules, the tab bar ones and the rest
    /// for the More page.
    /// </summary>
    public class ModuleState
    {
        public List<IModuleType> ModuleItems { get; set; }
        public List<IModuleType> TabbarItems { get; set; }
        public List<IModuleType> NonTabbarItems { get; set; }
        public string CurrentPortalCode { get; set; }
    }
}
