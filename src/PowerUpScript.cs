/*
 * Makes a pickup that pulses in size. On its first touch by a player's body part, it applies one
 * effect to that player through GameController and then removes itself.
 */
using UnityEngine;

public class PowerUpScript : MonoBehaviour
{

	public PowerUpsGenerator.PowerUpType Type;

	// Destroy waits for the frame's end, so a second part touching in the same step is ignored.
	private bool taken;

	void Start( ) {}

	void Update( )
	{
		// Update scale

		float scale = Mathf.Cos( Time.time );
		scale = Mathf.Abs( scale );
		scale /= 10;
		scale += 0.2f;
		this.gameObject.transform.localScale = new Vector3( scale, scale, scale );
	}

	private void OnTriggerEnter2D(Collider2D c)
    {
		if ( taken ) {
			return;
		}

		// The touching collider needs a Rigidbody2D tagged with a numeric player id such as "2",
		// as RagdollScript tags its parts, or the conversion throws. With no player registered
		// under that id, plr stays null.
		Rigidbody2D rb = c.GetComponent<Rigidbody2D>( );
		Debug.Log( "POWER UP" + rb.tag );

		// Get player id
		int playerId = System.Convert.ToInt32( rb.tag );

		// Get player game object
		GameObject playerGameObject = null;
		GameController.Instance.PlayersGameObjects.TryGetValue( playerId, out playerGameObject );

		// Get player
		GLPlayer plr = null;
		GameController.Instance.Players.TryGetValue( playerId, out plr );

		taken = true;

		// The flag is true for the Others variants and false for the Me variants. A type without a
		// case applies nothing, but the pickup is still consumed.
		switch( this.Type ) {
		case PowerUpsGenerator.PowerUpType.RecoveryMe:
			GameController.Instance.RecoverLife( plr );
			break;

		case PowerUpsGenerator.PowerUpType.ChargeMe:
			GameController.Instance.Recharge( plr );
			break;

		case PowerUpsGenerator.PowerUpType.SwitchControlOthers:
			GameController.Instance.SetSwitchedControl( plr, true );
			break;

		case PowerUpsGenerator.PowerUpType.SwitchControlMe:
			GameController.Instance.SetSwitchedControl( plr, false );
			break;

		case PowerUpsGenerator.PowerUpType.GravityMe:
			GameController.Instance.SetHeavy( plr, false );
			break;

		case PowerUpsGenerator.PowerUpType.GravityOthers:
			GameController.Instance.SetHeavy( plr, true );
			break;

		case PowerUpsGenerator.PowerUpType.BigMe:
			GameController.Instance.SetBig( plr, false );
			break;

		case PowerUpsGenerator.PowerUpType.SmallMe:
			GameController.Instance.SetSmall( plr, false );
			break;

		case PowerUpsGenerator.PowerUpType.SmallOthers:
			GameController.Instance.SetSmall( plr, true );
			break;

		case PowerUpsGenerator.PowerUpType.FlexibleMe:
			GameController.Instance.SetFlexible( plr, false );
			break;

		case PowerUpsGenerator.PowerUpType.FlexibleOthers:
			GameController.Instance.SetFlexible( plr, true );
			break;
		}

		Destroy( this.gameObject );
    }

}
