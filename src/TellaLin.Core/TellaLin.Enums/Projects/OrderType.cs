/*
 * Order kinds numbered 0 to 5, with None and Project as aliases of Undefined, value 0.
 */
namespace TellaLin.Enums.Projects
{
    public enum OrderType
    {
        Undefined, PrivateSectorTask, PublicServiceTask, SupplyOfTemporaryWorkers, ServiceContract, ContractToProduceAWork,
        None = Undefined, Project = Undefined
    }
}
