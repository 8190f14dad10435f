/*
 * Card display data for a person, plus a helper that turns copy counts into a progress value
 * between 0 and 1.
 */
namespace Talvoto.BeatMyTeam.XF.Models
{
    public class PersonModel
    {
        public string Level { get; set; }

        public string Position { get; set; }

        public double ProgressBar { get; set; }

        public PersonModelRarity PersonModelRarity { get; set; }

        /// <summary>
        /// Zero copies give 0, and a null or non-positive requirement gives 0; otherwise the ratio
        /// is capped at 1, so 3 of 4 copies gives 0.75 and 5 of 4 gives 1.
        /// </summary>
        public static double GetProgress(int copies, int? requiredCopies = 0)
        {
            var copyCount = System.Convert.ToDouble(copies);
            
            if (copyCount == 0)
                return 0;

            var reqCopyCount = System.Convert.ToDouble(requiredCopies);
            
            if (reqCopyCount > 0)
            {
                if (reqCopyCount <= copyCount)
                    return 1;

                return copyCount / reqCopyCount;
            }

            return 0;
        }
    }
}
