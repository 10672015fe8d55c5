/*
 * Two query shapes: a parameterless Execute, and an Execute that takes a contravariant TArgs.
 */
namespace ZenvaLix
{
    public interface IQuery<out TResult>
    {
        TResult Execute();
    }
    
    public interface IQuery<in TArgs, out TResult>
    {
        TResult Execute(TArgs args);
    }
}
