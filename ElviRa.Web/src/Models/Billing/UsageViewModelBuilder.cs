/*
 * Builds a UsageViewModel by copying fields from the Usage given at construction.
 */
using ElviRa.Web.ModelBuilders;

namespace ElviRa.Web.Models.Billing
{
    public class UsageViewModelBuilder : IBuildAViewModel<UsageViewModel>
    {
        private readonly Usage _input;

        public UsageViewModelBuilder(Usage input)
        {
            _input = input;
        }

        public UsageViewModel Build()
        {
            var viewModel = new UsageViewModel
            {
                MaxUsers = _input.MaxUsers,
                ActiveUsers = _input.ActiveUsers,
                RenewalInfos = _input.RenewalInfos
            };
            // Errors are copied into the view model's own list, so errors added to the Usage later
            // do not appear. The RenewalInfos array is shared by reference instead.
            viewModel.ErrorList.AddRange(_input.ErrorList);

            return viewModel;
        }
    }
}
