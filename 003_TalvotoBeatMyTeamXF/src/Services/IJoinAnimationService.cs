/*
 * Starts the training loop synchronously, while stopping it and showing or hiding the field are
 * awaitable.
 */
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.XF.Services
{
    public interface IJoinAnimationService
    {
        void StartTrainingLoop();
        Task StopTraining();
        Task ShowField();
        Task HideField();
    }
}
