/*
 * Turns captured exception information into a Bug ready for reporting. Exception text comes from
 * the summary and description factories, and the user's comment passes through unchanged.
 * Environment and reporter details come from a single GetEnvironmentInformation call per bug, so
 * all environment fields describe the same snapshot.
 */
using Infrastructure.Extensions;

namespace Frontend.Infrastructure.BugReporting
{
    public class BugFactory : IBugFactory
    {
        private readonly IEnvironmentInformationProvider environmentInformationProvider;
        private readonly EnvironmentDescriptionFactory environmentDescriptionFactory;
        private readonly ExceptionDescriptionFactory exceptionDescriptionFactory;
        private readonly ExceptionSummaryFactory exceptionSummaryFactory;

        /// <summary>
        /// Only the environment provider is injected; the three formatting factories are internal
        /// helpers created here and shared by every Create call.
        /// </summary>
        public BugFactory(IEnvironmentInformationProvider environmentInformationProvider)
        {
            this.environmentInformationProvider = environmentInformationProvider;
            environmentDescriptionFactory = new EnvironmentDescriptionFactory();
            exceptionDescriptionFactory = new ExceptionDescriptionFactory();
            exceptionSummaryFactory = new ExceptionSummaryFactory();
        }

        /// <summary>
        /// Throws when exceptionInformation is null. The provider is queried on every call rather
        /// than cached, so a bug reflects the user, server and database current at report time.
        /// </summary>
        public IBug Create(IExceptionInformation exceptionInformation)
        {
            //Validate arguments.
            exceptionInformation.ThrowIfNull(nameof(exceptionInformation));

            //Obtain environment information and create bug.
            var environmentInformation = environmentInformationProvider.GetEnvironmentInformation();
            // ReporterName, ReporterEmail, Host, Database and Permissions are copied raw and may
            // be null; JiraBugReporter substitutes placeholders or skips the field.
            return new Bug
            {
                //Exception information
                Summary = exceptionSummaryFactory.CreateSingleLineSummary(exceptionInformation),
                Description = exceptionDescriptionFactory.CreateDescription(exceptionInformation),
                Comment = exceptionInformation.Comment,
                
                //Environment information.
                Environment = environmentDescriptionFactory.CreateEnvironmentDescription(environmentInformation),
                ReporterName = environmentInformation.FullName,
                ReporterEmail = environmentInformation.Email,
                Host = environmentInformation.ServerName,
                Database = environmentInformation.DatabaseName,
                Permissions = environmentInformation.UserPermissions
            };
        }
    }
}
