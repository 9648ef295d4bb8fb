/*
 * Grows a newly spawned power ball by 0.1 scale per physics step and smooths that growth between
 * steps in Update. It also makes the ball ignore collisions with every collider under an object
 * named Car.
 */
using UnityEngine;
using System.Collections;

public class PowerBallScript : MonoBehaviour
{
	private float size = 1.5f;

	private float scale;
	private float oldScale;
	
	private Vector3 oldScaleVector;
	private Vector3 scaleVector;	

	private SpriteRenderer spriteRenderer;

	private float dt;

	private void Start( )
	{
		this.spriteRenderer = GetComponentInChildren<SpriteRenderer>( );

		GameObject playerGameObject = GameController.Instance.PlayerGameObject;
		ArrayList colliders = new ArrayList( playerGameObject.GetComponentsInChildren<Collider2D>( ) );

		GameObject carGameObject = GameObject.Find( "Car" );
		if ( carGameObject != null ) {
			Collider2D[] carColliders = carGameObject.GetComponentsInChildren<Collider2D>( );
			foreach ( Collider2D collider in carColliders )
			{
				Physics2D.IgnoreCollision( collider, this.gameObject.GetComponent<Collider2D>( ), true );
			}
		}
	}

	private void Update( )
	{
		dt += Time.deltaTime;
		// The share of the physics step passed since the last FixedUpdate, which resets dt.
		float lerpCoef = dt / Time.fixedDeltaTime;

		// Scale lerp
		if ( ( scale < this.size ) && lerpCoef < 1 )
		{
			this.gameObject.transform.localScale = Vector3.Lerp( oldScaleVector, scaleVector, lerpCoef );
		}
	}

	/// <summary>
	/// Starting from scale 0, the sprite is dropped and the object is shrunk to zero after about 15
	/// steps, when scale reaches 1.5. It then lingers invisibly until about 30 steps, when scale
	/// reaches 3 and it is destroyed.
	/// </summary>
	private void FixedUpdate( )
	{
		dt = 0;
		oldScale = this.scale;
		scale += 0.1f;

		oldScaleVector = new Vector3( oldScale, oldScale, 1 );
		scaleVector = new Vector3( scale, this.scale, 1 );

		if ( this.scale >= this.size )
		{
			this.spriteRenderer.sprite = null;
			this.gameObject.transform.localScale = new Vector3( );
		}

		if ( this.scale >= 3 )
		{
			Destroy( this.gameObject );
		}		
	}
}
