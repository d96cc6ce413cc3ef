/// <summary>
/// Layer numbers. LandingPlatform.Start puts every pad on the surface layer too, so a lander resting
/// on a pad is grounded as on the surface.
/// </summary>
public enum Layers {
	PLANET_LEVEL_SURFACE = 12
}
