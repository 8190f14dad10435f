/*
 * Prize amount and type; IsGP holds only when PrizeTypeId equals 4.
 */
namespace Talvoto.BeatMyTeam.XF.BindingModels
{
	public class ContestWinningsBindingModel
	{
		public string Amount {get; set;}
		public long PrizeTypeId {get; set;}

		public bool IsGP => PrizeTypeId == 4;
	}
}
