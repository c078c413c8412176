using System.Collections.Generic;
using UnityEngine;
using Assets.gameSystem.bullet;

/// <summary>
/// The battle field's view side, set up when the battle is built: the unit manager, the effect
/// manager and bullet factory, the bullet and effect containers, and named containers under root
/// (made on first request).
/// </summary>
public class ViewCenter
{
    public GameObject root;
    public SpriteManager spriteManager;
    public EffectManager effectManager;
    public ReuseBulletFactory bulletFactory;
    public GameObject bulletContainer;
    public GameObject effectContainer;

    private Dictionary<string, GameObject> _containers = new Dictionary<string, GameObject>();

    public GameObject GetContainer(string name)
    {
        GameObject container;
        if (!_containers.TryGetValue(name, out container) || container == null)
        {
            container = new GameObject(name);
            if (root != null)
            {
                container.transform.parent = root.transform;
            }
            _containers[name] = container;
        }
        return container;
    }
}
