// Stand-in for DOTween (DG.Tweening): only the namespace, which src names in a using directive.
namespace DG.Tweening
{
}
