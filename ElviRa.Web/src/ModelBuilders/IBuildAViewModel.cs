namespace ElviRa.Web.ModelBuilders {
    /// <summary>
    /// Common base of the view-model builders, whatever their input and output types.
    /// </summary>
    public interface IBuildAViewModel {}

    /// <summary>
    /// TOutput is covariant, so a builder of a derived model can be used where a builder of its
    /// base model is expected.
    /// </summary>
    public interface IBuildAViewModel<out TOutput> : IBuildAViewModel {
        TOutput Build();
    }

    /// <summary>
    /// TInput is contravariant and TOutput covariant, following the same substitution rule.
    /// </summary>
    public interface IBuildAViewModel<in TInput, out TOutput> : IBuildAViewModel {
        TOutput Build(TInput input);
    }
}
