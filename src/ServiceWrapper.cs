namespace KactusDiscovery
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using System.ServiceModel.Description;
    using System.Xml;

    /// <summary>
    /// Channel factory for the application server, reached over net.tcp at host and port.
    /// </summary>
    public class ServiceWrapper<T>
    {
        readonly ChannelFactory<T> factory;

        public ServiceWrapper(String host, String port)
        {
            factory = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.None), new EndpointAddress("net.tcp://" + host + ":" + port + "/"));
            // Runs in the constructor, before any channel can be created, so every channel from
            // this factory uses the replaced behaviors.
            KnownTypesBehavior.Apply(factory.Endpoint.Contract);
        }

        public T Channel
        {
            // Each read of this property creates a new channel, so a caller that wants to keep one
            // session must hold on to the channel it got.
            get { return factory.CreateChannel(); }
        }
    }

    /// <summary>
    /// Hands each operation's known types (its ServiceKnownType attributes) to the serializer,
    /// which Mono leaves out for synchronous operations.
    /// </summary>
    public class KnownTypesBehavior : DataContractSerializerOperationBehavior
    {
        readonly OperationDescription operation;

        public KnownTypesBehavior(OperationDescription operation) : base(operation)
        {
            this.operation = operation;
        }

        public override XmlObjectSerializer CreateSerializer(Type type, string name, string ns, IList<Type> knownTypes)
        {
            // The knownTypes list passed in is discarded and the operation's own list is used
            // instead; the other overload does the same.
            return base.CreateSerializer(type, name, ns, operation.KnownTypes);
        }

        public override XmlObjectSerializer CreateSerializer(Type type, XmlDictionaryString name, XmlDictionaryString ns, IList<Type> knownTypes)
        {
            return base.CreateSerializer(type, name, ns, operation.KnownTypes);
        }

        public static void Apply(ContractDescription contract)
        {
            foreach (OperationDescription operation in contract.Operations)
            {
                // Removing first leaves one serializer behavior per operation rather than the old
                // one beside the new.
                operation.Behaviors.Remove<DataContractSerializerOperationBehavior>();
                operation.Behaviors.Add(new KnownTypesBehavior(operation));
            }
        }
    }
}
