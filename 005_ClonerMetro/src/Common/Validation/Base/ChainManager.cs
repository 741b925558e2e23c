/*
 * Runs a request through an ordered list of handlers and collects each handler's exception instead
 * of letting it propagate. Two flags fixed at construction decide when the loop ends: after the
 * first exception, or after the first handler that reports CHAIN_DATA_HANDLED. The result is
 * CHAIN_DATA_HANDLED if any handler that ran reported it, even when a later handler threw.
 */
using ClonerMetro.Common.JSon;
using System;
using System.Collections.Generic;

namespace ClonerMetro.Common.Validation.Base
{
    public class ChainManager<HANDLER_REQUEST_TYPE>
    {
        private bool stopOnFirstHandlerException;
        private bool processEntireChain;

        public bool StopOnFirstException
        {
            get
            {
                return stopOnFirstHandlerException;
            }
        }

        public bool ProcessEntireChain
        {
            get
            {
                return processEntireChain;
            }
        }

        /// <summary>
        /// Handlers run in the order they were appended, and a handler already present (by Equals)
        /// is not added again.
        /// </summary>
        List<IChainHandler<HANDLER_REQUEST_TYPE>> handlerChain = new List<IChainHandler<HANDLER_REQUEST_TYPE>>();
        public ChainManager(bool stopOnFirstHandlerException, bool processEntireChain)
        {
            this.stopOnFirstHandlerException = stopOnFirstHandlerException;
            this.processEntireChain = processEntireChain;
        }

        public void AppendHandlerToChain(IChainHandler<HANDLER_REQUEST_TYPE> handler)
        {
            if (!handlerChain.Contains(handler))
            {
                handlerChain.Add(handler);
            }
        }

        public void RemoveHandlerFromChain(IChainHandler<HANDLER_REQUEST_TYPE> handler)
        {
            if (handlerChain.Contains(handler))
            {
                handlerChain.Remove(handler);
            }
        }

        public HandlerResult ProcessRequest(HANDLER_REQUEST_TYPE requestData, out List<Exception> chainHandlerExceptionList)
        {
            HandlerResult result = HandlerResult.CHAIN_DATA_NOT_HANDLED;
            // The list is created on every call, so callers get an empty list, not null, when
            // nothing threw.
            chainHandlerExceptionList = new List<Exception>();
            
            HandlerResult handlerResult = HandlerResult.CHAIN_DATA_NOT_HANDLED;
            result = HandlerResult.CHAIN_DATA_NOT_HANDLED;

            int posHandler = 0;
            // With both flags true, if handler A throws, the count becomes 1 and B never runs.
            // With processEntireChain false, the loop stops after the first handler that reports
            // HANDLED. With both flags false, every handler runs.
            while ((posHandler < handlerChain.Count)
                && ((this.stopOnFirstHandlerException == false) || (this.stopOnFirstHandlerException == true && (chainHandlerExceptionList.Count > 0 ? false : true) == true))
                && (this.processEntireChain == true || handlerResult != HandlerResult.CHAIN_DATA_HANDLED))
            {
                try
                {
                    handlerResult = handlerChain[posHandler].ProcessRequest(requestData);
                    if (handlerResult == HandlerResult.CHAIN_DATA_HANDLED)
                    {
                        result = HandlerResult.CHAIN_DATA_HANDLED;
                    }
                }
                catch (Exception ex)
                {
                    // The exception is recorded rather than rethrown, and handlerResult keeps the
                    // value from the previous handler.
                    chainHandlerExceptionList.Add(ex);
                }

                posHandler++;
            }

            return result;
        }
    }
}
