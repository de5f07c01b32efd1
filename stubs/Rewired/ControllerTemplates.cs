// Stand-in for Rewired's controller-template interfaces, the bases of the game's own Rewired.IFlightPedalsTemplate.
namespace Rewired
{
    public interface IControllerTemplate { }

    public interface IControllerTemplateAxis { }
}
