using UnityEngine;

/// <summary>
/// One step of the computer player's plan, run once per FixedUpdate. Position is a direction,
/// normalised when applied. A non-zero Angular is written to the body's angular velocity.
/// </summary>
public class ComputerPlayerAction {

	public enum ActionType {
		CHASING,
		KICKING,
		WAITING,
		DODGING,
		SPECIAL
	}
	
	public ComputerPlayerAction(ActionType type, Vector2 position, float angular) {
		this.type = type;
		this.position = position;
		this.angular = angular;
    }

	public ActionType Type {
		get { return type; }
		set { type = value; }
	}

	public Vector2 Position {
		get { return position; }
		set { position = value; }
	}
	
	public float Angular {
		get { return angular; }
		set { angular = value; }
	}
	
	private ActionType type;
	private Vector2 position;
	private float angular;
}
