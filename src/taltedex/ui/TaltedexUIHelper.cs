namespace taltedex.ui {
	using UnityEngine;
	using ni.ui;
	using ni.camera;
	using ni.game.based;
	using ni.game.based.text;

	public static class TaltedexUIHelper {
		// the logo in the top left corner
		public static void setLogoPosition( BaseObject logo ) {
			if ( logo != null ) {
				logo.transform.position = new Vector3( CameraUtils.getMinX() + 1.6f, CameraUtils.getMaxY() - 0.9f, logo.transform.position.z );
			}
		}

		// the bottom panel along the bottom of the screen, its middle part as wide as the screen leaves, its text on it
		public static void setMapBottomPanelPositionAndSize( Multiline back, TextObjectTMP text ) {
			var left = CameraUtils.getMinX();
			var bottom = CameraUtils.getMinY() + 0.5f;
			back.transform.position = new Vector3( left, bottom, back.transform.position.z );
			back.setPartWidth( 1, CameraUtils.getMaxX() - left - back.getPartWidth( 0 ) - back.getPartWidth( 2 ) );
			back.applyModifications();
			text.transform.position = new Vector3( ( left + CameraUtils.getMaxX() ) / 2f, bottom, text.transform.position.z );
		}
	}
}
