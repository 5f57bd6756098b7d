/// <summary>
/// Campaign (world) id. The order matters: campaigns are compared and subtracted, and VI is the
/// upper limit after the last one.
/// </summary>
public enum Campaign
{
	None,
	FirstCampaign,
	SecondCampaign,
	ThirdCampaign,
	FourthCampaign,
	Update,
	VI,
}
