/*
 * Declares a memberless edit type that JUIManager.SetFocusEdit takes as its parameter.
 */
namespace Zensator.Game
{
public class JUIEdit
{
}
}
