/*
 * Display that, after the base creates its movie groups, sets the outfit group and, when present,
 * the addon and weapon groups to unload prefabs they no longer use whenever their display is
 * rebuilt.
 */
using System.Collections.Generic;
using Assets.Scripts.extension.sprite.roleDisplay;
public class ShowGirl:RoleDisplay
{
    
    protected List<string> _oldResourceNames;
    public ShowGirl():base()
    {
        _oldResourceNames=new List<string>();
    }
    
    protected override void InitMovieGroup()
    {
        base.InitMovieGroup();
        _outfit.DestroyOldResourcesOnChange=true;
        if(_addon!=null)_addon.DestroyOldResourcesOnChange=true;
        if(_weapon!=null)_weapon.DestroyOldResourcesOnChange=true;
    }
}
