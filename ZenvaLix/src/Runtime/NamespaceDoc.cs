namespace ZenvaLix.Runtime
{
	/// <summary>
	/// <para>
	/// Contains various classes to extend the runtime behavior of the zenvaLix platform. All classes are thread-safe and should only be instantiated once for optimal performance. Singleton lifestyle is defined in the 
	/// default implementation of teh IoC container.
	/// </para>
	/// </summary>
	class NamespaceDoc
	{
	}
}
