namespace Domain.DynGui
{
    /// <summary>
    /// The stored value of one function-programme field of a project: a row of
    /// function_program_data_project, keyed by the project number and the field's four numbers.
    /// </summary>
    public class FunctionProgramDataProject : DynGuiData
    {
        public string ProjectNo { get; set; }
    }

    public class FunctionProgramDataProjectMapper : DynGuiDataMapper<FunctionProgramDataProject>
    {
        public FunctionProgramDataProjectMapper()
            : base(new FunctionProgramDataProjectMapperBuilder())
        {
        }
    }

    public class FunctionProgramDataProjectMapperBuilder : DynGuiDataMapperBuilder<FunctionProgramDataProject>
    {
        public FunctionProgramDataProjectMapperBuilder()
            : base("function_program_data_project")
        {
        }

        public override void Build()
        {
            base.Build();
            Value("project_no").BindTo(x => x.ProjectNo)
                .WithAttributeType(new Infrastructure.AttributeType(Infrastructure.AttributeStorageType.String, Infrastructure.AttributeDataType.Id));
        }
    }
}
