namespace taltedex.ui {
	using UnityEngine;
	using ni.ui;
	using ni.camera;
	using ni.game.based.text;

	// the level's faith in the gods, in the top right corner
	public class FaithInGodsPanel : UIWindowBaseObject {
		public void setPosition() {
			transform.position = new Vector3( CameraUtils.getMaxX() - 1.5f, CameraUtils.getMaxY() - 0.6f, transform.position.z );
		}

		public void setFaithInGodsValue( string value ) {
			getChildByName<TextObjectTMP>( "FaithValueText" ).setText( value );
		}
	}
}
