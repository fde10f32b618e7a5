using System;
using System.Collections.Generic;
using System.Linq;
using Integration.Concepts.Syntax;

namespace Integration.Concepts.Infrastructure.Commands
{
    /// <summary>
    /// A basic request: one change that holds no other changes, for the given modelled parents.
    /// </summary>
    public abstract class CommandRequest : ICommandRequest
    {
        protected CommandRequest(IEnumerable<string> modelledParentIds)
        {
            ModelledParentIds = modelledParentIds ?? Enumerable.Empty<string>();
        }

        public Guid GlobalId { get; } = Guid.NewGuid();

        public IEnumerable<string> ModelledParentIds { get; }

        /// <summary>
        /// A basic request is its own only basic request.
        /// </summary>
        public IEnumerable<ICommandRequest> BasicRequests => new ICommandRequest[] { this };

        public string Description { get; set; }

        public virtual RequestTypeAndOperand TypeAndOperand { get; }

        public static implicit operator Either<ICommandRequest, ICommandRequestFailure>(CommandRequest request)
        {
            return new Either<ICommandRequest, ICommandRequestFailure>(request);
        }
    }
}
