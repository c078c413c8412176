/*
 * Shows floating damage or restore numbers. Init cuts two number atlases into digit sprites held
 * in static tables. ShowNum creates an object under the battle hit-number container and adds this
 * component, which lays out one sprite per digit, floats them upward, fades them and destroys the
 * object after SHOW_TIME. Init must run before ShowNum, and DestroyResources releases the shared
 * sprites.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HitNumber : MonoBehaviour
{
	public const int DAMAGE = 0;
	public const int RESTORE = 1;

	public const float NUM_WIDTH = 44;
	public const float NUM_HEIGHT = 55;
	public const float SCALE_DIVISOR = 100;

	public const float SHOW_TIME = 1f;

	// 伤害数字和治疗数字两张图片混合
	protected static Sprite[,] _sprHitNum;
	protected static Sprite[,] _sprCriNum;

	protected GameObject _moveContainer;

	public static void Init (CommandChannel channel)
	{
		// damage number
		var texName = "numberAtlas";

		// dmg number + restore number
		var texName2 = "numberAtlas_green";



		var tex = channel.PostCommand ("getOrLoadResource", texName, ResType.NGUI) as Texture2D;
		var tex2 = channel.PostCommand ("getOrLoadResource", texName2, ResType.NGUI) as Texture2D;
		// 掉落数字时需基于转换后gameObject

		var cont = channel.PostCommand (BattleFieldCommandConst.GET_BATTLE_CONTAINER_BY_NAME, "Battle_hitNumberContainer");

		if (tex == null) {
			Debug.LogError ("资源 numberAtlas 为空!");
		}

		// Tables are indexed [type, digit]: row 0 comes from the damage atlas and row 1 from the
		// green atlas, matching DAMAGE and RESTORE.
		_sprHitNum = new Sprite[2, 10];
		_sprCriNum = new Sprite[2, 10];

		// hit range: 0 ~ 9
		CutPicture (tex, 0, _sprHitNum, 0);
		// critical range : 10 ~ 19
		CutPicture (tex, NUM_HEIGHT, _sprCriNum, 0);

		CutPicture (tex2, 0, _sprHitNum, 1);
		CutPicture (tex2, NUM_HEIGHT, _sprCriNum, 1);
	}

	// have to disgard the "number border" problem
	private static void CutPicture (Texture2D tex, float startHeight, Sprite[,] spriteArr, int index)
	{
		Rect rect = new Rect ();
		Vector2 pivot = new Vector2 ();
		for (int i = 0; i < 10; i++) {
			rect.x = i * NUM_WIDTH;
			rect.y = startHeight;
			rect.width = NUM_WIDTH;
			rect.height = NUM_HEIGHT;

			pivot.x = 0.22f;
			pivot.y = 0.55f;

			// Each cell is 44 by 55 pixels, with digit i starting at x = 44 * i; at the default
			// 100 pixels per unit a digit is 0.44 units wide, which is why layout divides by
			// SCALE_DIVISOR.
			spriteArr [index, i] = Sprite.Create (tex, rect, pivot);
		}
	}

	public static void ShowNum (int number, bool critical, Vector3 pos, int sortingOrder, CommandChannel channel, int type)
	{
		// num object
		var numObj = new GameObject ();
		numObj.name = "num" + number;

		var cont = channel.PostCommand (BattleFieldCommandConst.GET_BATTLE_CONTAINER_BY_NAME, "Battle_hitNumberContainer") as GameObject;
		numObj.transform.parent = cont.transform;

		// set position
		pos.x += Random.Range (-0.1f, 0.1f);
		numObj.transform.position = pos;

		var indNum = numObj.AddComponent<HitNumber> ();
		indNum.ShowNumber (number, critical, sortingOrder, type);

		numObj.transform.localScale = new Vector3 (0.50f, 0.50f, 1);
	}

	public static void DestroyResources ()
	{
		DestroyArray (_sprHitNum);
		DestroyArray (_sprCriNum);
	}

	private static void DestroyArray (Sprite[,] arr)
	{
		for (int i = 0; i < 2; i++) {
			for (int j = 0; j < 10; j++) {
				Destroy (arr [i, j]);
				arr [i, j] = null;
			}
		}
	}

	private void ShowNumber (int num, bool critical, int sortingOrder, int type)
	{
		if (_moveContainer == null) {
			_moveContainer = new GameObject ();
			_moveContainer.name = "MovingNumber";
			_moveContainer.transform.parent = transform;
			_moveContainer.transform.localPosition = Vector3.zero;
		}

		// Clears digits left from an earlier call on the same component.
		int childCount = _moveContainer.transform.childCount;
		for (int i = 0; i < childCount; i++) {
			GameObject.Destroy (_moveContainer.transform.GetChild (i).gameObject);
		}

		List<int> digitList = new List<int> ();
		// Digits are collected least significant first, and the do-while makes 0 still yield one
		// digit.
		do {
			digitList.Add (num % 10);
			num /= 10;
		} while(num != 0);

		// Layout starts half the total width to the right and steps left 0.44 before placing each
		// digit; for 123 the list is 3, 2, 1, placed at 0.22, -0.22 and -0.66, so the number reads
		// left to right.
		float width = (float)digitList.Count / 2.0f * NUM_WIDTH / SCALE_DIVISOR;

		for (int i = 0; i < digitList.Count; i++) {
			width -= NUM_WIDTH / SCALE_DIVISOR;

			GameObject num_obj = new GameObject ();

			num_obj.transform.parent = _moveContainer.transform;
			Vector3 pos = Vector3.zero;
			pos.x = width;
			num_obj.transform.localPosition = pos;

			SpriteRenderer sprRender = num_obj.AddComponent<SpriteRenderer> ();

			// set sprite
			if (critical) {
				sprRender.sprite = _sprCriNum [type, digitList [i]];
			} else {
				sprRender.sprite = _sprHitNum [type, digitList [i]];
			}

			num_obj.renderer.sortingOrder = sortingOrder;
		}

		moveUp ();

		StartCoroutine (destroySelf ());
	}

	private void moveUp ()
	{
		float speedMod = Random.Range (0.8f, 1.2f);
		// 前进 0.7s
		var duration = 0.7f * speedMod;

		// Rise distance and time share one random factor, so the speed stays 2 / 0.7 units per
		// second while the travel varies from 1.6 to 2.4 units.
		iTween.MoveAdd (_moveContainer, iTween.Hash ("y", 2f * speedMod,
		                                               "time", duration,
		                                               "easytype", iTween.EaseType.linear));	

		StartCoroutine (fadeOut (duration));
	}

	private IEnumerator fadeOut (float lateTime)
	{
		yield return new WaitForSeconds (lateTime);

		iTween.FadeTo (_moveContainer, iTween.Hash ("alpha", 0f,
		                                              "time", 0.3f,
		                                              "easyType", iTween.EaseType.easeInQuint));
	}

	private IEnumerator destroySelf ()
	{
		yield return new WaitForSeconds (SHOW_TIME);
		Destroy (gameObject);
	}
}
