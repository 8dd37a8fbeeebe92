/*
 * AutoMapper profile for courses, sessions, media chunks, quizzes and employee progress. Most
 * members map by name; sessions and employee courses add derived fields.
 */
using AutoMapper;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.MediatR;

namespace QualityManagement.API.Mapping
{
    public class TrainingProfile : Profile
    {
        public TrainingProfile()
        {
            CreateMap<Course, CourseDto>();
            CreateMap<AddCourseCommand, Course>();
            CreateMap<UpdateCourseCommand, Course>();
            // CourseName comes from the session's Course title. HasQuiz is true only when
            // CourseSessionQuiz is not null, so a quiz that wasn't loaded reads as false.
            CreateMap<CourseSession, CourseSessionDto>()
                .ForMember(d => d.CourseName, o => o.MapFrom(s => s.Course.Title))
                .ForMember(d => d.HasQuiz, o => o.MapFrom(s => s.CourseSessionQuiz != null));
            CreateMap<AddCourseSessionCommand, CourseSession>();
            CreateMap<UpdateCourseSessionCommand, CourseSession>();
            CreateMap<CourseSessionMediaChunk, CourseSessionMediaChunkDto>();
            CreateMap<CourseSessionQuiz, CourseSessionQuizDto>();
            CreateMap<QuizQuestion, QuizQuestionDto>();
            CreateMap<QuizQuestionOption, QuizQuestionOptionDto>();
            CreateMap<CreateQuizQuestionCommand, QuizQuestion>();
            // Quiz options map both ways: out as DTOs, and back from DTOs into entities.
            CreateMap<QuizQuestionOptionDto, QuizQuestionOption>();
            // EmployeeName joins the Employee navigation's FirstName, a space and LastName.
            CreateMap<EmployeeCourse, EmployeeCourseDto>()
                .ForMember(d => d.EmployeeName, o => o.MapFrom(s => s.Employee.FirstName + " " + s.Employee.LastName));
            CreateMap<EmployeeCourseSession, EmployeeCourseSessionDto>();
            CreateMap<EmployeeCourseSessionQuiz, EmployeeCourseSessionQuizDto>();
        }
    }
}
