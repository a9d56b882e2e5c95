/*
 * Tests how a Job is set up from an input file and how JobsProcessing hands jobs to workers. A Job
 * copies its input into a folder of its own and leaves the source in place. A missing input leaves
 * the job's paths empty. GetNextJob gives each job out only once and returns null when no job is
 * left to claim. Once no jobs remain, both the ProcessJobs and the WriteLog threads end on their
 * own.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using ConvertToPDF;
using Xunit;

namespace FCpro.Tests
{
    public class JobTests
    {
        [Fact]
        public void Job_CopiesInputIntoOwnTempFolder()
        {
            string source = Path.Combine(TestFolder.Create(), "letter.txt");
            File.WriteAllText(source, "Hello");
            string result = Path.ChangeExtension(source, ".pdf");

            Job job = new Job(source, result, false, false, null);

            // The copy's folder differs from the source's but keeps the file name and content, so
            // work done on job.FilePath never touches the original, which still exists afterwards.
            Assert.NotEqual(Path.GetDirectoryName(source), Path.GetDirectoryName(job.FilePath));
            Assert.Equal("letter.txt", Path.GetFileName(job.FilePath));
            Assert.Equal("Hello", File.ReadAllText(job.FilePath));
            Assert.True(File.Exists(source));
            Assert.Equal(result, job.ResultPdf);
            Assert.Equal(JobStatus.ready, job.Status);
        }

        [Fact]
        public void Job_MissingInput_LeavesFilePathEmpty()
        {
            Job job = new Job(Path.Combine(TestFolder.Create(), "missing.txt"), "missing.pdf", false, false, null);
            // With no source file, FilePath and ResultPdf are both empty strings, not null. The
            // given result name is dropped too, so callers must test for "".
            Assert.Equal("", job.FilePath);
            Assert.Equal("", job.ResultPdf);
        }

        [Fact]
        public void GetNextJob_ClaimsOnce_DropsFinished_EmptyListEndsWorkers()
        {
            Job first = new Job("a", "a.pdf", false, false, null);
            Job second = new Job("b", "b.pdf", false, false, null);
            JobsProcessing processing = new JobsProcessing(new List<Job> { first, second }, null);

            Assert.Same(first, processing.GetNextJob());
            Assert.Same(second, processing.GetNextJob());
            // Neither job has finished, yet a third call returns null because both are already
            // claimed.
            Assert.Null(processing.GetNextJob());

            // Clearing IsProcessing and setting a final status (downloaded or error) must not make
            // a job claimable again.
            first.IsProcessing = false;
            first.Status = JobStatus.downloaded;
            second.IsProcessing = false;
            second.Status = JobStatus.error;
            Assert.Null(processing.GetNextJob());

            // The list is empty now: both loops end on their next pass.
            Thread worker = new Thread(processing.ProcessJobs);
            Thread logWriter = new Thread(processing.WriteLog);
            worker.Start();
            logWriter.Start();
            // The 10-second Join timeout turns a loop that never ends into a failed assertion
            // instead of a hung test run.
            Assert.True(worker.Join(10000));
            Assert.True(logWriter.Join(10000));
        }
    }
}
