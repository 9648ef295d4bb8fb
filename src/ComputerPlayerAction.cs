using UnityEngine;

/// <summary>
/// One step of the computer player's plan, run once per FixedUpdate. Direction is normalised when
/// applied. A non-zero Angular is written to the body's angular velocity.
/// </summary>
public class ComputerPlayerAction {

	public enum ActionType {
		CHASING,
		KICKING,
		WAITING,
		DODGING,
		SPECIAL
	}
	
	public ComputerPlayerAction(ActionType type, Vector2 direction, float angular) {
		this.type = type;
		this.direction = direction;
		this.angular = angular;
    }

	public ActionType Type {
		get { return type; }
		set { type = value; }
	}

	public Vector2 Direction {
		get { return direction; }
		set { direction = value; }
	}
	
	public float Angular {
		get { return angular; }
		set { angular = value; }
	}
	
	private ActionType type;
	private Vector2 direction;
	private float angular;
}
