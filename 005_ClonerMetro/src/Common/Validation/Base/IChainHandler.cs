namespace ClonerMetro.Common.Validation.Base
{
    /// <summary>
    /// Result of one handler of the chain.
    /// </summary>
    public enum HandlerResult
    {
        CHAIN_DATA_NOT_HANDLED,
        CHAIN_DATA_HANDLED
    }

    /// <summary>
    /// One handler of a <see cref="ChainManager{HANDLER_REQUEST_TYPE}"/>; it throws to report an
    /// invalid request.
    /// </summary>
    public interface IChainHandler<HANDLER_REQUEST_TYPE>
    {
        HandlerResult ProcessRequest(HANDLER_REQUEST_TYPE requestData);
    }

    /// <summary>
    /// Builds the chain of handlers that validates one kind of request.
    /// </summary>
    public interface IValidationConstructor<HANDLER_REQUEST_TYPE>
    {
        ChainManager<HANDLER_REQUEST_TYPE> Construct();
    }
}
