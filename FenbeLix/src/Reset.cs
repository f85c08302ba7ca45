using System.Threading.Tasks;
using Xamanimation;

namespace FenbeLix
{
    /// <summary>
    /// Remet sa cible dans l'état de départ d'une animation (sans durée)
    /// </summary>
    public class Reset : AnimationBase
    {
        public double Rotation { get; set; }
        public double Scale { get; set; } = 1;
        public double Opacity { get; set; } = 1;

        protected override Task BeginAnimation()
        {
            Target.Rotation = Rotation;
            Target.Scale = Scale;
            Target.Opacity = Opacity;
            return Task.CompletedTask;
        }
    }
}
