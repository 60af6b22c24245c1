public enum upgradeId
{
	None,
	FasterJump,
	EvenFasterJump,
	FastestJump,
	PickupRange2x,
	PickupRange3x,
	TripleJump,
	TrailPrediction,
	PickupsMultiplier2x,
	PickupsMultiplier3x,
	SteampunkHead,
	SteampunkBody,
	BikeBaronHead,
	BikeBaronBody
}
