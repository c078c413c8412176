/*
 * Keeps a row of buff icons, keyed by icon id, floating above a player's display. Create builds an
 * empty GameObject. Init parents it to the display at half scale, just above the role's height.
 * AddIcon loads a texture through the command channel, wraps it in a SpriteRenderer child and lays
 * out the row again, while RemoveIcon destroys one icon without a relayout. Every icon method
 * relies on the fields Init sets, and after Destroy the icon dictionary is null.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine;

namespace Assets.Scripts.@extension.sprite.bar
{
    public class BuffStateBar : MonoBehaviour
    {
        private CommandChannel _channel;
        private RoleProxy_player _role;
        private float _roleHeight;
        private Transform _trans;
        private Dictionary<string, GameObject> _icons;        

        /// <summary>
        /// Builds a bare GameObject instead of loading a prefab, so all visuals come from AddIcon.
        /// Init must run straight after AddComponent because the icon methods read the fields it
        /// sets.
        /// </summary>
        public static BuffStateBar Create(RoleProxy_player role)
        {
            CommandChannel channel = role.channel;
            GameObject prefab = new GameObject("BuffStateBar");
            prefab.layer = LayerMask.NameToLayer("Default");
            BuffStateBar bar = prefab.AddComponent<BuffStateBar>();
            bar.Init(channel, role);
            return bar;
        }

        public void Init(CommandChannel channel, RoleProxy_player role )
        {
            _channel = channel;
            _role = role;
            _roleHeight = role.combatant.info.roleData.height;
            _trans = transform;
            Vector3 pos = Vector3.zero;
            // Parenting happens before localPosition is set, so the offset is relative to the
            // role's display: for example, height 2 puts the bar at local y 2.2.
            _trans.parent = role.combatant.GetDisplay().transform;
            pos.y = _roleHeight + 0.2f;
            _trans.localPosition = pos;
            _trans.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            _icons = new Dictionary<string, GameObject>();
        }

        void Update()
        {
        }

        private void UpdatePosition()
        {
            Vector3 pos = _role.combatant.physicalBehaviour.GetPosition();
            pos.y += _roleHeight;
            _trans.localPosition = pos;
        }

        public void Destroy()
        {
            GameObject.Destroy(gameObject);
            _role = null;
            _icons = null;
        }

        public void RemoveIcon(string iconId)
        {
            if (iconId == null) { return; }
            // The id must have been added earlier, since the dictionary indexer throws
            // KeyNotFoundException for an unknown key. Icons after the removed one keep their old
            // x positions until the next AddIcon relays the row.
            GameObject icon = _icons[iconId];
            GameObject.Destroy(icon);
            _icons.Remove(iconId);
        }

        public void AddIcon(string iconId)
        {
            if (iconId == null) { return; }
            Texture2D tex = _channel.PostCommand("getOrLoadResource", iconId, (int)ResType.UI) as Texture2D;
            Rect texRect = new Rect(0f, 0f, tex.width, tex.height);
            Sprite sprite = Sprite.Create(tex, texRect, new Vector2(tex.width/200, tex.height/200));
            GameObject go = new GameObject("BuffIcon_"+iconId);
            SpriteRenderer spriteRenderer = go.AddComponent<SpriteRenderer>();
            spriteRenderer.sprite = sprite;
            // Uses ten above the combatant's sorting order so the icon draws over sprites at that
            // order.
            spriteRenderer.sortingOrder = _role.combatant.info.sortingOrder+10;
            _icons.Add(iconId, go);
            Vector3 pos = _role.combatant.GetDisplay().transform.position;
            pos = _trans.position;
            
            go.transform.position = pos;
            go.transform.parent = _trans;
            go.transform.localScale = Vector3.one;

            UpdateItemPosition();
        }

        /// <summary>
        /// Places icons left to right in the dictionary's enumeration order, then shifts the bar
        /// left by half the total width to center the row. For example, two icons 0.5 wide with
        /// 0.01 padding land at x 0 and 0.51, totalWidth is 1.02, and the bar moves to local x
        /// -0.51.
        /// </summary>
        public void UpdateItemPosition()
        {
            float totalWidth = 0f;
            float currPosX = 0f;
            float padding = 0.01f;
            foreach (KeyValuePair<string, GameObject> kvp in _icons)
            {
                GameObject icon = kvp.Value;
                Vector3 size = icon.renderer.bounds.size;
                totalWidth += size.x + padding;
                Vector3 pos = icon.transform.localPosition;
                pos.x = currPosX;
                icon.transform.localPosition = pos;
                currPosX += padding + size.x;
            }
            Vector3 localPos = _trans.localPosition;
            localPos.x = -totalWidth / 2;
            _trans.localPosition = localPos;
        }
    }
}
