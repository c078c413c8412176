/*
 * Places a set of transforms on an arc of a circle in the XZ plane around this object and turns
 * them with drag input or Turn calls. CurAngle is the rotation offset. Drags change it directly,
 * and otherwise Update moves it toward _targetAngle at SnapVelocity degrees per frame. Update then
 * repositions every object and selects the one with the lowest z.
 */
using UnityEngine;

public class RoundList : MonoBehaviour
{

    public Transform[] ObjectList;
    public float StartAngle = 0;
    public float EndAngle = 180;
    public float Radius = 2;

    private Transform _curObject;
    public float CurAngle;
    public float Velocity = 3;
    public float SnapVelocity = 5;

    private bool _dragging = false;
    private bool _dragLeft = false;
    private float _targetAngle;
    private float _step;

    void Awake()
    {
        _step = (EndAngle - StartAngle) / ObjectList.Length;
        // With a span of 0 to 180 and four objects, _step is 45 and the start angle is 22.5,
        // halfway into the first slot.
        CurAngle = _targetAngle = _step / 2;
    }

    [ContextMenu("Layout")]
    private void Move()
    {
        int count = ObjectList.Length;
        float totalAngle = EndAngle - StartAngle;
        float step = totalAngle / count;

        for (int i = 0; i < count; i++)
        {
            Transform tran = ObjectList[i];

            //计算角度  
            float angle = StartAngle + i * step + CurAngle;

            //处理大于360度的情况  
            while (angle < 0) angle += 360;
            while (angle >= 360) angle -= 360;

            //处理跨越开始角度和结束角度的情况  
            angle = StartAngle + angle % totalAngle;

            angle *= Mathf.Deg2Rad;

            //计算位置  
            Vector3 v = transform.position;
            v.x += Radius * Mathf.Cos(angle);
            // Subtracting the sine places angles near 90 degrees at the lowest z, which
            // changeCurObj treats as selected.
            v.z -= Radius * Mathf.Sin(angle);

            v.y = transform.position.y;

            //赋值位置  
            tran.position = v;
        }
    }

    [ContextMenu("ResetAlpha")]
    public void ResetAlpha()
    {
        foreach (Transform t in ObjectList)
        {
            // Plain SendMessage requires a receiver, so every listed object needs a SetAlpha
            // handler.
            t.SendMessage("SetAlpha", 1f);
        }
    }

    void OnDragStart()
    {
        _dragging = true;
    }

    void OnDragEnd()
    {
        _dragging = false;
        // Snaps to a slot centre. With step 45 and CurAngle 100, round(2.22) is 2; a rightward
        // drag subtracts 1, giving 22.5 + 45 = 67.5, and a leftward drag gives 112.5.
        _targetAngle = _step / 2 + StartAngle + (Mathf.Round(CurAngle / this._step) - (this._dragLeft ? 0 : 1)) * _step;
    }

    public void Turn(bool right)
    {
        if (right) _targetAngle += _step;
        else _targetAngle -= _step;
        // Clearing _dragging lets Update start moving toward the new target right away.
        this._dragging = false;
    }

    void changeCurObj()
    {
        int index = 0;
        // Starting at the largest float so any object's z can replace it.
        float z = float.MaxValue;
        // The strict comparison means a tie in z keeps the earlier index.
        for (int i = 0; i < ObjectList.Length; i++)
        {
            if (ObjectList[i].position.z < z)
            {
                z = ObjectList[i].position.z;
                index = i;
            }
        }
        _curObject = ObjectList[index];
        _curObject.SendMessage("SelectChange", true);
        foreach (Transform t in ObjectList)
        {
            if (t != _curObject) t.SendMessage("SelectChange", false);
        }
    }

    void OnDrag(Vector2 value)
    {
        this._dragLeft = value.x < 0;
        // Dragging moves the angle opposite to the pointer's x movement, scaled by Velocity.
        CurAngle -= value.x * Velocity;
        while (CurAngle < 0f) CurAngle += 360f;
        while (CurAngle >= 360f) CurAngle -= 360f;
    }

    void Update()
    {
        if (!this._dragging)
        {
            float num = this._targetAngle - this.CurAngle;
            // With target 67.5, current 60 and SnapVelocity 5, the first step gives 65 and the
            // next lands exactly on 67.5.
            if (Mathf.Abs(num) < this.SnapVelocity)
            {
                this.CurAngle = this._targetAngle;
            }
            else
            {
                this.CurAngle += Mathf.Sign(num) * this.SnapVelocity;
            }
        }
        Move();
        changeCurObj();
    }
}
