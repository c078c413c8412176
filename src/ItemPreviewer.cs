/*
 * Shows a rotating preview of items from a list of item IDs: each ID is turned into ItemInfo,
 * drawn into a UI2DSprite with a star-level frame and a name label, and a repeating two-second
 * timer moves through the list. Init must run first because it finds the grid, the two preview
 * sprites and the parent panel. SetPreviewType picks one of the two built-in ID lists, while
 * SetPreviewData takes any list. Either call resets the index and grid, shows the first ID and
 * restarts the timer through Play. Stop and Remove end the cycle.
 */
using System;
using UnityEngine;
using Assets.Scripts.Cost;
public class ItemPreviewer : MonoBehaviour
{
    private int[] _arrBasicDevPreviewIDs= { 10500800,10600300,10701200,20100300,20200700,20301000,30102100,30200200,30300500 };
    private int[] _arrAdvanceDevPreviewIDs = { 10100900, 10201600, 10300200, 10401500, 10501400, 10600200, 10701400, 20100800, 20200900, 20300700, 30101700, 30200800, 30300700 };
    /// <summary>
    /// Points at whichever list is playing; _previewIndex is always an index into this array.
    /// </summary>
    private int[] _curDevPreviewIDs;
    private int _previewIndex;
    private UI2DSprite _sprPreview1;
    private UI2DSprite _sprPreview2;
    private GameObject _previewGrid;
    private UIPanel _previewPanel;
    private Dev _dev;
    private TimerUtil _playTimer;
    private UIPanel _parentPanel;

    private static string[] fgNames = new string[] { "", "bg_equip_level_d", "bg_equip_level_c", "bg_equip_level_b", "bg_equip_level_a", "bg_equip_level_s" };
	private static string[] fgNamesP = new string[] { "", "bg_equip_level_d1", "bg_equip_level_c1", "bg_equip_level_b1", "bg_equip_level_a1", "bg_equip_level_s1" };

    public void Init(Dev dev)
    {
        // Guarded so repeated calls keep the first Dev and references; only after Remove nulls
        // _previewPanel does a new Init take effect.
        if (_previewPanel == null)
        {
            _dev = dev;
            _previewPanel = GetComponent<UIPanel>();
            _previewGrid = transform.FindChild("Grid").gameObject;
            // Cell width equals the panel width, so the two preview sprites sit exactly one panel
            // width apart.
            _previewGrid.GetComponent<UIGrid>().cellWidth = _previewPanel.width;

            _sprPreview1 = transform.FindChild("Grid/preview1").GetComponent<UI2DSprite>();
            _sprPreview2 = transform.FindChild("Grid/preview2").GetComponent<UI2DSprite>();

            _parentPanel = transform.parent.GetComponent<UIPanel>();
        }
    }

    private static void setPreview(UI2DSprite sprite, ItemInfo info)
    {
        GameObject targetGo = sprite.gameObject;
        UISprite _fgSprite = targetGo.transform.FindChild("fg").GetComponent<UISprite>();
        UILabel _nameLabel = targetGo.transform.FindChild("name").GetComponent<UILabel>();

        if (sprite.sprite2D != null)
        {
            // The old sprite is destroyed immediately, with asset destruction allowed, before
            // SetBigSprite assigns a new one.
            UnityEngine.Object.DestroyImmediate(sprite.sprite2D, true);
        }

        info.SetBigSprite(sprite, 1f);
		// StarLevel indexes six-entry arrays, so it must be 0 to 5; isPlus values other than 0 or
		// 1 leave the frame unchanged.
		if(info.isPlus==1){
		_fgSprite.spriteName = fgNamesP[info.StarLevel];
		}else if(info.isPlus==0){
        _fgSprite.spriteName = fgNames[info.StarLevel];
        }
        _nameLabel.text = info.Name;
    }

    private static void setPreview(UI2DSprite target, UI2DSprite source)
    {
        target.sprite2D = source.sprite2D;
        // Resizes the target to the copied sprite's native size.
        target.MakePixelPerfect();
        target.transform.FindChild("fg").GetComponent<UISprite>().spriteName = source.transform.FindChild("fg").GetComponent<UISprite>().spriteName;
        target.transform.FindChild("name").GetComponent<UILabel>().text = source.transform.FindChild("name").GetComponent<UILabel>().text;
    }

    public void NextItem()
    {
        // Shows the current ID first and then advances. For a nine-ID list at index 8, the last
        // item is shown, the index becomes 9 and wraps to 0.
        ItemInfo sitem = ItemInfo.GetItemInfo(Dev.Channel, _curDevPreviewIDs[_previewIndex]);
        setPreview(_sprPreview2, sitem);
        _previewIndex++;
        if (_previewIndex >= _curDevPreviewIDs.Length) _previewIndex = 0;
    }

    private void afterAnim()
    {
        // Copies preview1's sprite, frame and name onto preview2 and moves the grid back to the
        // origin, then advances the index with the same wrap as NextItem.
        setPreview(_sprPreview2, _sprPreview1);
        _previewGrid.transform.localPosition = Vector3.zero;
        _previewIndex++;
        if (_previewIndex >= _curDevPreviewIDs.Length) _previewIndex = 0;
    }

    public void SetPreviewType(ItemPreviewType type)
    {
        // Enum values other than Basic and Advance keep the list that was already set.
        switch (type)
        {
            case ItemPreviewType.Basic:
                _curDevPreviewIDs = _arrBasicDevPreviewIDs;
                break;
            case ItemPreviewType.Advance:
                _curDevPreviewIDs = _arrAdvanceDevPreviewIDs;
                break;
        }
        // Stops any iTween running on this object, so a grid move in progress cannot carry on
        // after the reset.
        iTween.Stop(gameObject);
        if (_playTimer != null) 
        {
            Destroy(_playTimer.gameObject);
            _playTimer = null;
        }
        _previewGrid.transform.localPosition = Vector3.zero;
        // Always restarts on the first ID, and _previewIndex restarts with it so it stays inside
        // the new list.
        _previewIndex = 0;
        setPreview(_sprPreview2, ItemInfo.GetItemInfo(Dev.Channel, _curDevPreviewIDs[0]));
        _sprPreview2.MakePixelPerfect();

        Play();
    }

    public void SetPreviewData(int[] ids)
    {
        // An empty array is ignored, and the current list, index and timer are kept.
        if (ids.Length == 0) return;
        _curDevPreviewIDs = ids;
        _previewIndex = 0;
        // The timer is cleared so that Play, which only creates a timer when none exists, starts a
        // new one.
        if (_playTimer != null)
        {
            Destroy(_playTimer.gameObject);
            _playTimer = null;
        }
        _previewGrid.transform.localPosition = Vector3.zero;
        setPreview(_sprPreview2, ItemInfo.GetItemInfo(Dev.Channel, _curDevPreviewIDs[0]));
        _sprPreview2.MakePixelPerfect();
        Play();
    }

    //以下自动轮播控制
    public void Stop()
    {
        if (_playTimer != null) 
        {
            _playTimer.Destroy();
            _playTimer = null;
        }
    }
	
	public void Play(){
        // Does nothing while a timer exists or the Dev is removed. Otherwise NextItem is set to
        // repeat every 2 seconds with no limit.
        if (_playTimer == null && !_dev.Removed) 
        {
            _playTimer = TimerUtil.SetInterval(NextItem, 2f, Mathf.Infinity, "previewerTimer");
        }
	}
    
    public void Update()
    {
        if (_parentPanel != null)
        {
            // Reapplied every frame so the preview always draws one depth above its parent panel,
            // even after that panel's depth changes.
            _previewPanel.depth = _parentPanel.depth + 1;
        }
    }

    public void Remove()
    {
        Stop();
        // Nulling _parentPanel also stops Update from touching depths.
        _previewPanel = null;
        _previewGrid = null;
        _sprPreview1 = null;
        _sprPreview2 = null;
        _parentPanel = null;
    }
}
