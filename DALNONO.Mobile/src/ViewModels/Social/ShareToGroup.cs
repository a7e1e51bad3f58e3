/*
 * Lists the three groups an update can be shared with.
 */
using DALNONO.Mobile.Core.Social.Models;

namespace DALNONO.Mobile.ViewModels.Social
{
    public enum ShareToGroup
    {
        Team, All, Peers
    }
}
