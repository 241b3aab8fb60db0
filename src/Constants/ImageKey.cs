/*
 * Keys for logo images of shipping services; several services have a second, small or big, variant
 * besides the main logo.
 */
namespace ReadyShipper.Constants
{
	public enum ImageKey
	{
		AmazonLogo,
		AsendiaLogo,
		AsendiaNoBottom,
		EasyPostLogo,
		DhlDeLogo,
		DhlDeSmallLogo,
		UpsLogo,
		FedExLogo,
		StampsLogo,
		StampsBigLogo,
		EndiciaLogo,
		EndiciaSmallLogo,
		PitneyBowesLogo,
		PitneyBowesSmallLogo,
		VisibleLogo,
		VisibleSmallLogo,
		UspsLogo
	}
}
