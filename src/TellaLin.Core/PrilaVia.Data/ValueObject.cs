// PrilaVia.Data value-object contracts: written from the entity base classes that implement them.
using System;

namespace PrilaVia.Data
{
    /// <summary>An object the mapper stores; Id is its primary key.</summary>
    public interface IValueObject
    {
        object Id { get; set; }
    }

    /// <summary>Creates an empty instance of its own type for the mapper to fill.</summary>
    public interface ICreateObject
    {
        IValueObject CreateNewObject();
    }

    /// <summary>A value object that carries audit columns.</summary>
    public interface IMarkedValueObject : IValueObject { }

    [Serializable]
    public abstract class ValueObject : IValueObject, ICreateObject
    {
        [PrimaryKey]
        public virtual object Id { get; set; } = Guid.NewGuid();

        /// <summary>True until the object was loaded or stored.</summary>
        [Ignore]
        public bool IsNew { get; set; } = true;

        public virtual IValueObject CreateNewObject() => (IValueObject)Activator.CreateInstance(GetType(), true);
    }

    public interface IObjectFactory
    {
        object Create(Type type);
    }

    /// <summary>Creates objects through their parameterless constructor.</summary>
    public class UniversalFactory : IObjectFactory
    {
        public object Create(Type type)
        {
            return Activator.CreateInstance(type, true);
        }
    }

    /// <summary>A row of a link table between two mapped types.</summary>
    public class LinkBridge<TParent, TChild>
    {
        public object ParentObject { get; set; }
        public object Property { get; set; }

        /// <summary>The object the row links to (column Property).</summary>
        [PropertyName("Property")]
        public TChild Client { get; set; }
    }

    public enum AssociationType { Object, Reference, List }

}

namespace PrilaVia.Data.Core
{
    public enum SaveDepth { Flat, Complete }
}
