/*
 * Turns one MonsterData row into parsed arrays and hit recover settings for a monster. The
 * constructor splits the '|'-separated id strings into int arrays, builds a HitRecoverData whose
 * third argument is toleranceRate scaled by patience as a percent, and fills an eight-slot
 * per-weapon table from hitRecoverRate0 to 7. Properties hand these results out; only Level can
 * change after construction.
 */
using System;

public class MonsterInfo
{
     private MonsterData _localFileData;

     protected int        _level = 1;

     /// <summary>
     /// Skill and dead effect arrays stay null when their string is empty.
     /// </summary>
     private int[]        _skillIDs;
     private int[]        _deadEffectIDs;
     private int[]        _AIIDs;
     private HitRecoverData _hitRecoverData;

     private float[] _toleranceOnWeapon;

     public MonsterInfo(MonsterData data, int level, int patience)
     {
          _localFileData = data;
          _level = level;

          // Pieces must be integers; an empty piece, as in "1||2", makes Convert.ToInt32 throw
          // FormatException.
          if(_localFileData.skillIDs != string.Empty)
          {
               string[] ar = _localFileData.skillIDs.Split('|');
               _skillIDs = new int[ar.Length];
               for (int i = 0; i < ar.Length; ++i )
               {
                    _skillIDs[i] = Convert.ToInt32(ar[i]);
               }
          }

          if(_localFileData.DeadEffectIDs != string.Empty)
          {
               string[] ar = _localFileData.DeadEffectIDs.Split('|');
               _deadEffectIDs = new int[ar.Length];
               for (int i = 0; i < ar.Length; ++i )
               {
                    _deadEffectIDs[i] = Convert.ToInt32(ar[i]);
               }
          }

          string[] aiIDs = _localFileData.AIIDs.Split('|');
          _AIIDs = new int[aiIDs.Length];

          // Split on an empty string yields one empty piece, so an empty AIIDs falls back to the
          // monster's own id: "" gives [id], "3|7" gives [3, 7].
          if(aiIDs.Length == 1 && aiIDs[0] == string.Empty)
          {
               _AIIDs[0] = _localFileData.id;
          }
          else
          {
               for (int i = 0; i < aiIDs.Length; ++i )
               {
                    _AIIDs[i] = Convert.ToInt32(aiIDs[i]);
               }
          }

          _hitRecoverData = new HitRecoverData();

          // Casting before dividing keeps the fraction: patience 150 gives 1.5, so toleranceRate 2
          // becomes 3.
          float ratio = (float)patience / 100f;

          // Only the first two pieces are read, parsed with the invariant culture so '.' is the
          // decimal point; fewer than two pieces throws.
          if(_localFileData.hitRecoverData != null && _localFileData.hitRecoverData != string.Empty)
          {
               string[] tmp = _localFileData.hitRecoverData.Split(new char[] { '|' });
               _hitRecoverData.Init(Convert.ToSingle(tmp[0], System.Globalization.CultureInfo.InvariantCulture), Convert.ToSingle(tmp[1], System.Globalization.CultureInfo.InvariantCulture), _localFileData.toleranceRate * ratio, float.MaxValue, 1f);
          }
          else
          {
               _hitRecoverData.Init(0f, 0f, _localFileData.toleranceRate * ratio, float.MaxValue, 1f);
          }

          _toleranceOnWeapon = new float[] { 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f };

          // Fills slot i from the field named "hitRecoverRate" + i, so index 0 to 7 maps to
          // hitRecoverRate0 to hitRecoverRate7.
          for (int i = 0; i < 8; ++i )
          {
               float recoverRatio = ClassInstancePropertyVisitor.GetFloatPropertyValue(_localFileData, "hitRecoverRate" + i.ToString());

               _toleranceOnWeapon[i] = recoverRatio;
          }
     }

     public MonsterData localFileData
     {
          get {return _localFileData; }
     }

     public int[] SkillIDs
     {
          get
          {
               return _skillIDs;
          }
     }

     public int[] DeadEffectIDs
     {
          get
          {
               return _deadEffectIDs;
          }
     }

     public int[] AIIDs
     {
          get
          {
               return _AIIDs;
          }
     }

     public HitRecoverData HitRecoverData
     {
          get
          {
               return _hitRecoverData;
          }
     }

     public float widthZ
     {
          get
          {
               return _localFileData.bodySize / 5f;
          }
     }

     public int Level
     {
          get {return _level; }
          set {_level = value; }
     }

     /// <summary>
     /// type indexes the eight-slot table directly; anything outside 0 to 7 throws
     /// IndexOutOfRangeException.
     /// </summary>
     public float GetHitrecoverRatioByWeapon(int type)
     {
          return _toleranceOnWeapon[type];
     }
}
