/*
 * Holds one achievement entry and turns its state string into a sort rank, so entries can be
 * ordered through CompareTo while listeners hear about each state change. Setting state reads
 * taskData.id, so taskData must be assigned first.
 */
using System;




public class AchieveItemVO : IComparable
{
	public int award;
	public int min;
	public int typeID;
	private string _state;
	private int _sortIndex;
	public ItemInfo itemInfo;
	public TaskData taskData;
	
	public event EventHandler dataChangeEvt;
	
	/// <summary>
	/// Lower ranks sort first, so items ready to claim ("award") come before unfinished ones, which
	/// come before claimed ones. For example, "award" with id 22001 gives -3. Any state and id pair
	/// not matched here keeps the previous rank.
	/// </summary>
	public string state {
		get { return this._state; }
		set { this._state = value;
			if (this._state == "buy") {
				if (taskData.id == 18001) {
					this._sortIndex = 6;
				} else if (taskData.id == 19001) {
					this._sortIndex = 7;
				}
			} else if (this._state == "award") {
				if (taskData.id == 18001) {
					this._sortIndex = -2;
				} else if (taskData.id == 19001) {
					this._sortIndex = -1;
				} else if (taskData.id == 22001) {
					this._sortIndex = -3;
				} else if (taskData.id == 23001) {
					this._sortIndex = -4;
				} else {
					this._sortIndex = 5;
				}
			} else if (this._state == "unfinished") {
				this._sortIndex = 10;
			} else if (this._state == "awarded") {
				if (taskData.id == 18001) {
					this._sortIndex = 16;
				} else if (taskData.id == 19001) {
					this._sortIndex = 17;
				} else {
					this._sortIndex = 15; 
				}
			}	
			
			if (dataChangeEvt != null) {
				dataChangeEvt (this, EventArgs.Empty);
			}
		}
	}
	
    public AchieveItemVO ()    
    {
    }
	
	/// <summary>
	/// Raises dataChangeEvt without touching state, for changes made to the other fields.
	/// </summary>
	public void Notify(){
		if (dataChangeEvt != null) {
			dataChangeEvt (this, EventArgs.Empty);
		}
	}
	
	//实现自定义排序
	public int CompareTo(object obj){
		// A non-AchieveItemVO argument throws on this cast. Only _sortIndex is compared, so items
		// with equal ranks tie.
		AchieveItemVO a = (AchieveItemVO)obj;
		if(this._sortIndex < a._sortIndex){
			return -1;
		}else if(this._sortIndex == a._sortIndex){
			return 0;
		}
		return 1;
	}
}
