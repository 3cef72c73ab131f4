-- RegressionTestGeneratedFromTestName and RegressionTestGeneratedFromTestDisplayId: the name and
-- display id of the test (in Dim.SecondaryWorkitem) that the regression test was generated from.
update RegressionTest set
	RegressionTestGeneratedFromTestName = Test.SecondaryWorkitemName,
	RegressionTestGeneratedFromTestDisplayId = Test.SecondaryWorkitemDisplayId
from Dim.RegressionTest RegressionTest
join Dim.SecondaryWorkitem Test on Test.SecondaryWorkitemKey = RegressionTest.RegressionTestGeneratedFromTestKey
where Test.SecondaryWorkitemKey >= 0
