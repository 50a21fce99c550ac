/*
 * Enums for a social session's default audience, its login behavior, ad placements and gender.
 */
namespace Prime31
{
	public enum FacebookSessionDefaultAudience
	{
		None,
		OnlyMe,
		Friends,
		Everyone
	}

	public enum FacebookSessionLoginBehavior
	{
		SSO_ONLY,
		SSO_WITH_FALLBACK,
		SUPPRESS_SSO
	}

	public enum FlurryAdPlacement
	{
		BannerBottom,
		BannerTop,
		FullScreen
	}

	public enum FlurryGender
	{
		Male,
		Female,
		Unknown
	}
}
