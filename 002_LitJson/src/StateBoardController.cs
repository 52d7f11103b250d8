/*
 * Wraps one state board made from a prefab and controls when it shows. The board is visible only
 * when it is not hidden and the player state is neither FREE nor NONE. Update takes the current
 * state and reapplies this rule on every call, while Hide applies it at once when toggled.
 */
using UnityEngine;

public class StateBoardController
{
	private PLAYER_STATE state;
	private float moveTimer;
	private Vector3 moveSpeed;
	public static Vector3 STATE_BOARD_POSITION = new Vector3(0f, 7.4f, 2.2f);
	public GameObject board { get; private set; }
	
	public StateBoardController()
	{
		this.board = (Object.Instantiate(Resources.Load("StateBoard/StateBoardPrefab")) as GameObject);
		this.board.layer = LayerMask.NameToLayer("StateBoard");
		this.board.tag = "StateBoard";
		// The board starts inactive until Update sees a busy state.
		this.board.SetActive(false);
	}
	
	private bool isHide;
	
	public bool Hide
	{
		get
		{
			return this.isHide;
		}
		set
		{
			// Setting the same value returns early, so repeated sets do nothing.
			if (this.isHide == value)
			{
				return;
			}
			this.isHide = value;
			if (this.isHide)
			{
				this.board.SetActive(false);
			}
			else if (this.state != PLAYER_STATE.FREE && this.state != PLAYER_STATE.NONE)
			{
				this.board.SetActive(true);
			}
		}
	}
	
	public void Update(PLAYER_STATE target)
	{
		if (this.state != target)
		{
			switch (target)
			{
			case PLAYER_STATE.IN_DUEL:
				break;
			case PLAYER_STATE.AWAY:
				break;
			}
			this.state = target;
		}
		// Visibility is reapplied even when the state has not changed, so the board follows Hide
		// and the state on every call.
		if (!this.isHide && this.state != PLAYER_STATE.FREE && this.state != PLAYER_STATE.NONE)
		{
			this.board.SetActive(true);
		}
		else
		{
			this.board.SetActive(false);
		}
	}
	
	public void AddTo(Transform parent)
	{
		this.board.transform.parent = parent;
		// Places the board at a fixed offset above its parent, 7.4 up and 2.2 forward, and keeps
		// it inactive until Update.
		this.board.transform.localPosition = StateBoardController.STATE_BOARD_POSITION;
		this.board.SetActive(false);
	}
	
	public void Destroy()
	{
		Object.Destroy(this.board);
	}
}
